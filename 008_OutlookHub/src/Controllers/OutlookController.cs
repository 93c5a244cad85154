using System;
using Microsoft.WindowsMobile.PocketOutlook;
using Bridezo.Controls;
using OutlookHub.Models;

namespace OutlookHub.Controllers
{
    public class OutlookController
    {
        public OutlookController()
        {
            OutlookCommands.DeleteContact.Executed += OnDeleteContact;
        }

        private void OnDeleteContact(object sender, CommandEventArgs e)
        {
            var arg = e.Object as ContactData;
            if (arg != null)
                arg.Contact.Delete();
        }
    }
}
