/*
 * Subscribes to the shared delete-contact command and, when it runs, deletes the Pocket Outlook
 * contact carried by a ContactData argument.
 */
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
            // Any other argument type, or null, makes the handler do nothing.
            var contact = e.Object as ContactData;
            if (contact != null)
                contact.Contact.Delete();
        }
    }
}
