/*
 * The first page: a hub with a section that opens the contact list and a section with the inbox,
 * whose e-mails open their details when tapped.
 */
using Bridezo.Controls;
using Bridezo.Controls.Panoramic;
using Bridezo.Windows;
using OutlookHub.Controllers;
using OutlookHub.Controls;
using OutlookHub.Models;
using OutlookHub.Styles;
using OutlookHub.Utils;

namespace OutlookHub.Pages
{
    public class OutlookPanorama : Page
    {
        /// <summary>
        /// Raised by the contacts heading and by each inbox item; the handlers at the end of the
        /// constructor turn them into navigation.
        /// </summary>
        private readonly Command showContactsCommand = new Command();
        private readonly Command showEMailCommand = new Command();
        private readonly OutlookController outlookController = new OutlookController();
        private Hub hub;
        private ListView inbox;
        private ListViewController<EMailItem, Message> inboxController;

        public OutlookPanorama()
        {
            KeepAlive = true;
            Styles = StylePool.Outlook;

            hub = new Hub { Title = "outlook" };

            HubSection contacts = new HubSection();
            contacts.Controls.Add(new TextItem("contacts") { Command = showContactsCommand, Margin = new Margin(0, 0, 0, null) });
            hub.Sections.Add(contacts);

            HubSection mail = new HubSection();
            inbox = new ListView { Margin = Margin.Zero, AlwaysShowGroupHeader = true };
            mail.Controls.Add(inbox);
            hub.Sections.Add(mail);

            Controls.Add(hub);

            inboxController = new ListViewController<EMailItem, Message>(inbox);
            inboxController.GroupDescriptors.Add(new ItemGroupDescriptor<Message>("inbox"));
            // Every message goes into the single "inbox" descriptor added above, so the inbox has
            // one group.
            inboxController.GetDescriptorFromValue += (s, e) => e.Descriptor = e.GroupDescriptors[0];
            // Each item created for a message raises showEMailCommand.
            inboxController.InitializeItem += (s, e) => e.Item.Command = showEMailCommand;
            // The data source is set last, after the handlers are attached, so the items built
            // from it already get their group and command.
            inboxController.DataSource = EMailContext.Instance.MailMessages;

            showContactsCommand.Executed += (s, e) => NavigateTo(new ContactPage(), PageTransitions.ZoomExplode);
            // e.Object must be a Message, or the cast throws.
            showEMailCommand.Executed += (s, e) => NavigateTo(new EMailDetailsPage((Message)e.Object), PageTransitions.ShiftLeft);
        }

        /// <summary>
        /// DisableEMailItemSelectMode hides the check box of every e-mail item in the inbox and is
        /// marked handled.
        /// </summary>
        protected override void OnCommand(CommandEventArgs e)
        {
            if (e.Command == OutlookCommands.DisableEMailItemSelectMode)
            {
                foreach (Item item in inbox.Items)
                {
                    // The as cast skips inbox items of any other kind.
                    EMailItem mailItem = item as EMailItem;
                    if (mailItem != null)
                        mailItem.IsCheckBoxVisible = false;
                }
                e.Handled = true;
            }
            // This runs even after Handled is set, so the base class still sees every command.
            base.OnCommand(e);
        }
    }
}
