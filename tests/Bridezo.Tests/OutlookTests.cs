/*
 * Tests the Outlook hub app through its pages: the panorama hub with its contacts entry and inbox,
 * the contact list and contact details, and the e-mail items and details. Start shows a fresh
 * OutlookPanorama through PageNavigator; Tap, Drag and WaitFor drive touch input and frames, and
 * WaitFor polls for results that arrive later. Contacts come from a sample folder. CopyContacts
 * copies that folder to a temp folder and points POCKETOUTLOOK_CONTACTS at the copy, so tests that
 * delete or add contacts leave the samples alone; each such test clears the variable and deletes
 * the copy in finally. Reflection reaches private members to test size and date text, the screen's
 * dialogs and a command's handler list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Bridezo.Controls;
using Bridezo.Controls.Forms;
using Bridezo.Navigation;
using MAPIdotnet;
using Microsoft.WindowsMobile.PocketOutlook;
using OutlookHub.Controllers;
using OutlookHub.Controls;
using OutlookHub.Images;
using OutlookHub.Models;
using OutlookHub.Pages;
using OutlookHub.Utils;
using Xunit;
using Label = Bridezo.Controls.Label;
using Message = OutlookHub.Models.Message;
using Screen = Bridezo.Core.Screen;

namespace Bridezo.Tests
{
    /// <summary>
    /// The Outlook hub's jobs through its pages, over the stand-ins' sample contacts and mail.
    /// </summary>
    public class OutlookTests
    {
        private static OutlookPanorama Start()
        {
            var hub = new OutlookPanorama();
            PageNavigator.Current.Show( hub );
            Screen.Current.Update();
            return hub;
        }

        private static void Tap( Control control )
        {
            TestScreen.Tap( TestScreen.Center( control ) );
        }

        private static void Drag( Point from, Point to )
        {
            Screen.Current.TouchDown( from );
            for ( int i = 1; i <= 4; i++ )
            {
                // Four steps of a quarter each, with a frame after every move, so the gesture
                // moves steadily; from x 400 to 100 the points are x 325, 250, 175 and 100.
                Screen.Current.TouchMove( new Point( from.X + ( to.X - from.X ) * i / 4, from.Y + ( to.Y - from.Y ) * i / 4 ) );
                Screen.Current.Update();
            }
            Screen.Current.TouchUp( to );
            Screen.Current.Update();
        }

        /// <summary>
        /// Draws frames until the condition holds, for at most three seconds.
        /// </summary>
        private static void WaitFor( Func<bool> condition )
        {
            // 60 tries of 50 ms give three seconds. On timeout it returns quietly, so the
            // assertion after it reports the failure.
            for ( int i = 0; i < 60 && !condition(); i++ )
            {
                Thread.Sleep( 50 );
                Screen.Current.Update();
            }
        }

        private static ContactPage OpenContacts( OutlookPanorama hub )
        {
            Tap( TestScreen.Find<TextItem>( hub ).Single( t => t.Text == "contacts" ) );
            // Tapping "contacts" makes a ContactPage the current view.
            return (ContactPage)Screen.Current.View;
        }

        private static TitleDetailsImageItem ContactItem( ContactPage page, string fileAs )
        {
            // Contact rows are matched by title, which is the contact's FileAs text.
            return TestScreen.Find<TitleDetailsImageItem>( page ).Single( i => i.Title == fileAs );
        }

        private static Hub HubOf( OutlookPanorama page )
        {
            return TestScreen.Find<Hub>( page ).Single();
        }

        private static ListView InboxOf( OutlookPanorama page )
        {
            return TestScreen.Find<ListView>( page ).Single();
        }

        private static EMailItem Mail( OutlookPanorama hub, string subject )
        {
            // Mail rows are matched by the Subject of the Message held in DataValue.
            return InboxOf( hub ).Items.OfType<EMailItem>().Single( i => ( (Message)i.DataValue ).Subject == subject );
        }

        [Fact]
        public void TheHubOpensAndPansToTheInbox()
        {
            OutlookPanorama page = Start();
            // The hub has two sections, and a 300-px right-to-left drag pans to the second, index
            // 1.
            Assert.Equal( 2, HubOf( page ).Sections.Count );
            Drag( new Point( 400, 450 ), new Point( 100, 450 ) );
            WaitFor( () => HubOf( page ).CurrentSectionIndex == 1 );
            Assert.Equal( 1, HubOf( page ).CurrentSectionIndex );
        }

        [Fact]
        public void TheContactListIsGroupedWithPicturesAndDetails()
        {
            ContactPage page = OpenContacts( Start() );
            ListView list = TestScreen.Find<ListView>( page ).Single();
            string[] rows = list.Items.Select( i => i is TextItem ? ( (TextItem)i ).Text : ( (TitleDetailsImageItem)i ).Title ).ToArray();
            // Contacts are grouped under letter headers, with "#" first for a name starting with a
            // digit; header A appears even though no contact follows it.
            Assert.Equal( new[] { "#", "24h Service", "A", "B", "Berg, Anna", "C", "Carter, Ben", "Cole, Dana", "Cruz, Eva", "D" }, rows.Take( 10 ) );
            // A contact with a picture gets its own image, and one without gets the shared
            // ImagePool.Contact.
            Assert.NotSame( ImagePool.Contact, ContactItem( page, "Berg, Anna" ).Image );
            Assert.Same( ImagePool.Contact, ContactItem( page, "24h Service" ).Image );
            // Details hold the e-mail and address lines, each ending in a newline; carriage
            // returns are removed before comparing.
            Assert.Equal( "anna.berg@example.com\nLindenweg 4, 20095 Hamburg\n", ContactItem( page, "Berg, Anna" ).Details.Replace( "\r", "" ) );
        }

        [Fact]
        public void TappingAContactShowsItsDetails()
        {
            ContactPage list = OpenContacts( Start() );
            Tap( ContactItem( list, "Berg, Anna" ) );
            var page = Assert.IsType<ContactDetailsPage>( Screen.Current.View );
            Assert.Single( TestScreen.Find<ContactTitleItem>( page ) );
            TitleDetailsImageItem[] rows = TestScreen.Find<TitleDetailsImageItem>( page );
            // Detail rows come in this order, and the fourth, the home address, uses the address
            // image.
            Assert.Equal( new[] { "home", "mobile", "email", "home address", "web" }, rows.Select( r => r.Title ) );
            Assert.Equal( "Lindenweg 4, 20095 Hamburg", rows[ 3 ].Details );
            Assert.Same( ImagePool.Address, rows[ 3 ].Image );
        }

        /// <summary>
        /// A copy of the sample contacts that the stand-in reads instead of the samples.
        /// </summary>
        private static string CopyContacts()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries' folder to the first one that holds "stubs".
            while ( !Directory.Exists( Path.Combine( dir, "stubs" ) ) )
                dir = Path.GetDirectoryName( dir.TrimEnd( Path.DirectorySeparatorChar ) );
            // GetRandomFileName gives a new folder name on each call.
            string folder = Path.Combine( Path.GetTempPath(), Path.GetRandomFileName() );
            Directory.CreateDirectory( folder );
            foreach ( string file in Directory.GetFiles( Path.Combine( dir, "stubs/PocketOutlook/Contacts" ) ) )
                File.Copy( file, Path.Combine( folder, Path.GetFileName( file ) ) );
            // The variable is set for the whole process, so every OutlookSession in this test
            // reads the copy until finally clears it.
            Environment.SetEnvironmentVariable( "POCKETOUTLOOK_CONTACTS", folder );
            return folder;
        }

        [Fact]
        public void DeletingAContactFromItsMenuTakesItOutOfTheListAndTheStore()
        {
            string folder = CopyContacts();
            try
            {
                ContactPage page = OpenContacts( Start() );
                TitleDetailsImageItem anna = ContactItem( page, "Berg, Anna" );
                // Opens the contact's context menu, draws it, then taps its first item to delete
                // the contact.
                anna.ContextMenu.Show( anna );
                Screen.Current.Update();
                Tap( anna.ContextMenu.Items[ 0 ] );
                // The delete keeps the list page open and removes the row, the store's entry and
                // the contact's picture file in the copy.
                Assert.Same( page, Screen.Current.View );
                Assert.DoesNotContain( "Berg, Anna", TestScreen.Find<TitleDetailsImageItem>( page ).Select( i => i.Title ) );
                Assert.DoesNotContain( "Berg, Anna", new OutlookSession().Contacts.Items.Select( c => c.FileAs ) );
                Assert.False( File.Exists( Path.Combine( folder, "anna.png" ) ) );
            }
            finally
            {
                Environment.SetEnvironmentVariable( "POCKETOUTLOOK_CONTACTS", null );
                Directory.Delete( folder, true );
            }
        }

        [Fact]
        public void BackFromTheContactListShowsTheHub()
        {
            OutlookPanorama hub = Start();
            ContactPage page = OpenContacts( hub );
            // The first toolbar button goes back to the hub.
            Tap( TestScreen.Find<ToolbarButton>( page )[ 0 ] );
            Assert.Same( hub, Screen.Current.View );
            // the page left behind no longer hears the contact menu's Delete
            WaitFor( () => page.IsDisposed );
            // Reads the private Executed delegate of the shared DeleteContact command to check
            // that the page, once disposed, is no longer among its targets.
            FieldInfo executed = typeof( Bridezo.Windows.Command ).GetField( "Executed", BindingFlags.NonPublic | BindingFlags.Instance );
            Assert.DoesNotContain( page, ( (Delegate)executed.GetValue( OutlookCommands.DeleteContact ) ).GetInvocationList().Select( d => d.Target ) );
        }

        [Fact]
        public void TheCheckButtonScrollsTheList()
        {
            ContactPage page = OpenContacts( Start() );
            // The second toolbar button, the check button, scrolls the list down.
            Tap( TestScreen.Find<ToolbarButton>( page )[ 1 ] );
            Assert.True( TestScreen.Find<ListView>( page ).Single().YOffset > 0 );
        }

        [Fact]
        public void TheCheckButtonBringsTheThirdContactOfGroupCIntoView()
        {
            string folder = CopyContacts();
            // An extra contact filed under A pushes group C further down, so the check button has
            // to scroll to bring C's third contact into view.
            File.WriteAllText( Path.Combine( folder, "al.txt" ), "FileAs=Abel, Al" );
            try
            {
                ContactPage page = OpenContacts( Start() );
                Tap( TestScreen.Find<ToolbarButton>( page )[ 1 ] );
                Rectangle cruz = ContactItem( page, "Cruz, Eva" ).Bounds;
                // Fully in view: the row's top lies between 0 and the list height minus the row
                // height.
                Assert.InRange( cruz.Top, 0, TestScreen.Find<ListView>( page ).Single().Height - cruz.Height );
            }
            finally
            {
                Environment.SetEnvironmentVariable( "POCKETOUTLOOK_CONTACTS", null );
                Directory.Delete( folder, true );
            }
        }

        [Fact]
        public void TheCheckButtonLeavesTheListWhereItIsWithoutAThirdContactInGroupC()
        {
            string folder = CopyContacts();
            // Removing one sample file leaves group C without a third contact, so the list must
            // stay at offset 0.
            File.Delete( Path.Combine( folder, "eva.txt" ) );
            try
            {
                ContactPage page = OpenContacts( Start() );
                Tap( TestScreen.Find<ToolbarButton>( page )[ 1 ] );
                Assert.Equal( 0, TestScreen.Find<ListView>( page ).Single().YOffset );
            }
            finally
            {
                Environment.SetEnvironmentVariable( "POCKETOUTLOOK_CONTACTS", null );
                Directory.Delete( folder, true );
            }
        }

        [Fact]
        public void TheListKeepsItsScrollPositionWhenComingBackFromAContact()
        {
            ContactPage page = OpenContacts( Start() );
            ListView list = TestScreen.Find<ListView>( page ).Single();
            // The offset set before opening a contact must survive the trip to the details page
            // and back.
            list.YOffset = 100;
            Screen.Current.Update();
            Tap( ContactItem( page, "Berg, Anna" ) );
            Tap( TestScreen.Find<ToolbarButton>( Screen.Current.View )[ 0 ] );
            Assert.Same( page, Screen.Current.View );
            Assert.Equal( 100, list.YOffset );
        }

        [Fact]
        public void TheInboxShowsSenderSubjectSizeAndDate()
        {
            OutlookPanorama hub = Start();
            // Unread mail shows the sender in MediumBoldFont and the subject second, and its
            // fourth label is the size ending in " B".
            Label[] unread = TestScreen.Find<Label>( Mail( hub, "Lunch on Friday?" ) );
            Assert.Equal( new[] { "Anna Berg", "Lunch on Friday?" }, unread.Take( 2 ).Select( l => l.Text ) );
            Assert.Same( FontPool.MediumBoldFont, unread[ 0 ].Font );
            Assert.EndsWith( " B", unread[ 3 ].Text );
            Label[] read = TestScreen.Find<Label>( Mail( hub, "Newsletter December" ) );
            // Mail without a sender shows "{no sender}", and read mail uses the regular font.
            Assert.Equal( "{no sender}", read[ 0 ].Text );
            Assert.Same( FontPool.MediumRegularFont, read[ 0 ].Font );
            // The third label has text, and the text fits within the label's width.
            Assert.InRange( read[ 2 ].TextSize.Width, 1, read[ 2 ].Width );
        }

        [Fact]
        public void TappingAnEMailShowsItsBodyAsText()
        {
            OutlookPanorama hub = Start();
            // Moves the hub straight to its far end, where the inbox is, without a drag.
            HubOf( hub ).Offset = -HubOf( hub ).MaxXOffset;
            Screen.Current.Update();
            Tap( Mail( hub, "Lunch on Friday?" ) );
            var page = Assert.IsType<EMailDetailsPage>( Screen.Current.View );
            TextBox body = TestScreen.Find<TextBox>( page ).Single();
            // The body is filled in after the page opens, so the test waits for text.
            WaitFor( () => !string.IsNullOrEmpty( body.Text ) );
            Assert.Equal( "Hi,lunch on Friday at 12?\nFish & chips at the harbour.Anna", body.Text );
            Assert.Contains( "Anna Berg", TestScreen.Find<Label>( page ).Select( l => l.Text ) );
            // The details page uses the phone's white color.
            Assert.Equal( Bridezo.Windows.PhoneColors.White.ToArgb(), page.Color.ToArgb() );
        }

        [Fact]
        public void AnEMailThatCannotBeReadShowsTheErrorAndGoesBack()
        {
            OutlookPanorama hub = Start();
            HubOf( hub ).Offset = -HubOf( hub ).MaxXOffset;
            Screen.Current.Update();
            Tap( Mail( hub, "Photos from the trip" ) );
            // Dialogs live in Screen's private Roots, read through reflection; the dialog counts
            // as shown once its Visibility reaches 1.
            PropertyInfo roots = typeof( Screen ).GetProperty( "Roots", BindingFlags.NonPublic | BindingFlags.Instance );
            Func<MessageDialog> dialog = () => ( (IEnumerable<Control>)roots.GetValue( Screen.Current, null ) ).OfType<MessageDialog>().FirstOrDefault();
            WaitFor( () => dialog() != null && dialog().Visibility >= 1 );
            Assert.Contains( "The message has no body.", TestScreen.Find<Label>( dialog() ).Select( l => l.Text ) );
            // The dialog's first button closes it, and the app then goes back to the hub.
            Tap( TestScreen.Find<DialogButton>( dialog() )[ 0 ] );
            WaitFor( () => Screen.Current.View == hub );
            Assert.Same( hub, Screen.Current.View );
        }

        [Fact]
        public void PanningLeftOnAnEMailLeavesSelectMode()
        {
            OutlookPanorama hub = Start();
            // All inbox rows are put in select mode; a 200-px leftward drag on one row must hide
            // every checkbox.
            HubOf( hub ).Offset = -HubOf( hub ).MaxXOffset;
            EMailItem[] items = InboxOf( hub ).Items.OfType<EMailItem>().ToArray();
            foreach ( EMailItem item in items )
                item.IsCheckBoxVisible = true;
            Screen.Current.Update();
            Point center = TestScreen.Center( items[ 0 ] );
            Drag( center, new Point( center.X - 200, center.Y ) );
            Assert.True( items.All( i => !i.IsCheckBoxVisible ) );
        }

        /// <summary>
        /// A minimal message with no sender, empty text and zero flags and size; only
        /// LocalDeliveryTime is set by the test.
        /// </summary>
        private class FakeMail : IMAPIMessage
        {
            public string Sender { get { return null; } }
            public string Subject { get { return ""; } }
            public string Body { get { return ""; } }
            public DateTime LocalDeliveryTime { get; set; }
            public EMessageFlags Flags { get { return 0; } }
            public int Size { get { return 0; } }
        }

        [Fact]
        public void EMailItemsShowSizesInBytesKilobytesOrMegabytesAndDatesByAge()
        {
            var item = new EMailItem();
            MethodInfo size = typeof( EMailItem ).GetMethod( "GetSize", BindingFlags.NonPublic | BindingFlags.Instance );
            MethodInfo date = typeof( EMailItem ).GetMethod( "GetDate", BindingFlags.NonPublic | BindingFlags.Instance );
            // GetSize and GetDate are private, so they are called through reflection.
            Func<int, object> sizeText = s => size.Invoke( item, new object[] { s } );
            Func<DateTime, object> dateText = d => date.Invoke( item, new object[] { new Message( new FakeMail() { LocalDeliveryTime = d } ) } );
            // 4094 stays in bytes while 4095 switches to KB. 4095 / 1024 is about 3.99, shown as
            // "3 KB", so the KB value is truncated. 4094 × 1024 likewise stays "4094 KB", and 5 ×
            // 1024 × 1024 gives "5 MB".
            Assert.Equal( "4094 B", sizeText( 4094 ) );
            Assert.Equal( "3 KB", sizeText( 4095 ) );
            Assert.Equal( "4094 KB", sizeText( 4094 * 1024 ) );
            Assert.Equal( "5 MB", sizeText( 5 * 1024 * 1024 ) );
            DateTime now = DateTime.Now;
            // Mail from today shows the time, mail up to six days old shows the shortest day name,
            // and mail seven days old or older shows the short date.
            Assert.Equal( now.ToShortTimeString(), dateText( now ) );
            Assert.Equal( CultureInfo.CurrentUICulture.DateTimeFormat.ShortestDayNames[ (int)now.AddDays( -6 ).DayOfWeek ], dateText( now.AddDays( -6 ) ) );
            Assert.Equal( now.AddDays( -7 ).ToShortDateString(), dateText( now.AddDays( -7 ) ) );
        }

        [Fact]
        public void HtmlBecomesTextWithLineBreaksSpacesAndEntities()
        {
            // Tags are dropped, <br/> becomes a newline, entities are decoded with &nbsp; becoming
            // a space, and the whitespace around the text is trimmed.
            Assert.Equal( "a b\nc & \"d\" <e>", "  <p>a&nbsp;b<br/>c &amp; &quot;d&quot; &lt;e&gt;</p>\n".HtmlToAscii() );
        }
    }
}
