using Microsoft.WindowsMobile.PocketOutlook;

namespace OutlookHub.Models
{
    /// <summary>
    /// A contact of the contact list: the Outlook contact and the details line shown under its name.
    /// </summary>
    public class ContactData
    {
        public Contact Contact { get; set; }
        public string Details { get; set; }
    }
}
