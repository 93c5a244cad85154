/*
 * A contact's details: the title item with the contact's picture, name, company and job, then a
 * row with its icon for each field that the contact has.
 */
using Bridezo.Controls;
using Bridezo.Images;
using Bridezo.OpenGL;
using Microsoft.WindowsMobile.PocketOutlook;
using OutlookHub.Controls;
using OutlookHub.Images;
using OutlookHub.Models;
using OutlookHub.Styles;

namespace OutlookHub.Pages
{
    public class ContactDetailsPage : Page
    {
        private ContactData contact;
        private StackPanel panel;

        public ContactDetailsPage()
        {
            Styles = StylePool.Details;
            Title = "CONTACT";

            panel = new StackPanel { Margin = Margin.Zero };
            Controls.Add(panel);

            var toolbar = new Toolbar();
            toolbar.AddButton(SysImages.Back, Page.BackCommand);
            Toolbar = toolbar;
        }

        public bool Styled { get; set; }

        public ContactData Contact
        {
            get { return contact; }
            // Appends the title item and the rows to the panel on every set. value and its Contact
            // must not be null, since both are read at once.
            set
            {
                contact = value;
                Contact c = value.Contact;
                // Postal code and city are joined by a space and trimmed, so a missing part leaves
                // no stray space: the code "75001" with no city gives "75001".
                string city = (c.HomeAddressPostalCode + " " + c.HomeAddressCity).Trim();

                panel.Controls.Add(new ContactTitleItem(c));
                AddRow(ImagePool.Phone, "home", c.HomeTelephoneNumber);
                AddRow(ImagePool.Mobile, "mobile", c.MobileTelephoneNumber);
                AddRow(ImagePool.Office, "work", c.BusinessTelephoneNumber);
                AddRow(ImagePool.EMail, "email", c.Email1Address);
                // The comma goes in only when both street and city are present: street "S" with
                // city "C" gives "S, C", and an empty street gives just "C".
                AddRow(ImagePool.Address, "home address", c.HomeAddressStreet.Length > 0 && city.Length > 0 ? c.HomeAddressStreet + ", " + city : c.HomeAddressStreet + city);
                AddRow(ImagePool.Web, "web", c.WebPage);
            }
        }

        private void AddRow(Texture icon, string title, string details)
        {
            // A field with empty text gets no row; details must not be null, since its Length is
            // read directly.
            if (details.Length > 0)
                panel.Controls.Add(new TitleDetailsImageItem { Image = icon, Title = title, Details = details });
        }
    }
}
