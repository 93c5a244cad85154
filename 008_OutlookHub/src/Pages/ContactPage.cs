/*
 * Lists the device's Pocket Outlook contacts, grouped by the first letter of their FileAs name. On
 * the first OnShown, it opens an OutlookSession and reads every contact into a ContactData with a
 * details string. It then builds a ListViewController with one group per letter, fades the list in
 * and builds the toolbar. Items get their picture texture lazily from a per-contact cache. Tapping
 * an item goes through ShowDetailsCommand to a ContactDetailsPage, and the context menu's delete
 * removes the value from the list and goes back. View state carries the transition manager and
 * scroll offset across reloads. Dispose releases the menu, toolbar and session, unsubscribes from
 * the shared delete command and frees cached textures.
 */
using System;
using System.Text;
using System.Drawing;
using System.Collections.Generic;

using OutlookHub.Images;
using OutlookHub.Models;
using OutlookHub.Utils;
using OutlookHub.Controllers;

using Bridezo;
using Bridezo.UI;
using Bridezo.Images;
using Bridezo.OpenGL;
using Bridezo.OpenGL.Native;

using Bridezo.Drawing;

using Bridezo.Controls;
using Bridezo.Windows;
using Bridezo.Animations;
using Bridezo.Controls.Base;

using Bridezo.Shapes;

using Microsoft.WindowsMobile.PocketOutlook;

namespace OutlookHub.Pages
{
    public class ContactPage : Page
    {
        /// <summary>
        /// Group keys in order; index 0 ('#') collects names that do not start with A–Z.
        /// GetDescriptorFromValue relies on GroupDescriptors being added in this same order.
        /// </summary>
        private const string groupLetters = "#ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        /// <summary>
        /// Filled on first display of each contact; values may be the shared ImagePool.Contact
        /// texture, which Dispose must not free.
        /// </summary>
        private Dictionary<Contact, Texture> cachedPictures = new Dictionary<Contact, Texture>();
        private ListViewController<TitleDetailsImageItem, ContactData> controller;
        private ContextMenu itemMenu;
        private OutlookSession session;
        private bool isShown;

        #region Public Properties

        public Command ShowDetailsCommand = new Command();
        /// <summary>
        /// Scroll offset taken from restored view state and applied in AfterShown once the data
        /// source is set.
        /// </summary>
        private int yOffsetLoaded;
        public static VisualStateManager itemManager;
        private static VisualStateManager itemHeaderManager;
        private Toolbar toolbar;

        #endregion

        #region Controls

        private ListView listView;

        #endregion

        public ContactPage()
        {
            // Kept alive while browsing; OnBack and OnHome clear this.
            KeepAlive = true;
            InitializePage();
        }

        protected override void Dispose(bool dispose)
        {
            DisposeObject(itemMenu);
            DisposeObject(toolbar);
            DisposeObject(session);
            // The handler is attached to a static command in InitializePage, so it is detached
            // here to stop a disposed page from receiving deletes.
            OutlookCommands.DeleteContact.Executed -= OnDeleteContact;
            base.Dispose(dispose);

            // Pictureless contacts share ImagePool.Contact, so only textures made by CreateImage
            // are disposed.
            foreach (var texture in cachedPictures.Values)
            {
                if (texture != ImagePool.Contact && texture != null)
                    texture.Dispose();
            }

            cachedPictures.Clear();
        }

        #region Public Properties

        public bool Styled { get; set; }

        #endregion

        #region Animated Properties

        public static PropertyAccessor<ContactPage, int> ListBoxOpacityProperty = PropertyAccessor.Register<ContactPage, int>("ListboxOpacity",
            (ContactPage c) => { return c.ListBoxOpacity; },
            (ContactPage c, int v) => { c.ListBoxOpacity = v; });

        public int ListBoxOpacity
        {
            get { return listView.Opacity; }
            set { listView.Opacity = value; }
        }

        #endregion

        private void InitializePage()
        {
            // First entrance uses opacity plus vertical scale; OnShown later switches to opacity
            // only.
            SetTransition(350, TransitionMask.Opacity | TransitionMask.ScaleY, 350, TransitionMask.Opacity | TransitionMask.ScaleY);

            Color = PhoneColors.Dark;
            Title = "CONTACTS";

            listView = new ListView()
            {
                Margin = new Margin(0, 0, 0, 0),
                AlwaysShowGroupHeader = true,
                ContainerMargin = new Margin(0, 0, 12, 0),
                Squeeze=false
            };

            Controls.Add(listView);


            // The list starts invisible and AfterShown fades it in.
            ListBoxOpacity = 0;

            ShowDetailsCommand.Executed += OnShowDetailsCommand;

            itemMenu = new ContextMenu();
            itemMenu.Items.Add(new MenuItem("Delete Contact", OutlookCommands.DeleteContact));
            OutlookCommands.DeleteContact.Executed += OnDeleteContact;
        }

        /// <summary>
        /// e.Object holds the item's ContactData, set by the CommandRaised handler in
        /// controller_InitializeItem; after removal the owning window navigates back.
        /// </summary>
        private void OnDeleteContact(object sender, CommandEventArgs e)
        {
            ContactData contact = e.Object as ContactData;
            if (contact != null)
            {
                controller.RemoveValue(contact);

                var window = e.Owner.Window;
                if (window != null)
                    window.GoBack();
            }
        }

        /// <summary>
        /// Runs once, from the first OnShown. Contacts are read and bound before YOffset is set, so
        /// the restored offset applies to a filled list.
        /// </summary>
        private void AfterShown()
        {
            Screen.Progress();

            var contacts = ReadOutlookContacts();
            controller = CreateListViewController();
            controller.DataSource = contacts;

            listView.YOffset = yOffsetLoaded;

            // Fades from 0 to 255 over 500 ms with a circle ease-in, after a delay of 2.
            IntTransition transition = new IntTransition { From=0, To=255, Delay=2, Duration=500, Tracking=TrackMode.Enter, EasingFunction=CircleEase.In};
            ListBoxOpacityProperty.BeginAnimation(this, transition);

            CreateToolbar();
        }

        /// <summary>
        /// The session is kept in a field and its contacts are wrapped with their details text
        /// built up front.
        /// </summary>
        private List<ContactData> ReadOutlookContacts()
        {
            List<ContactData> contacts = new List<ContactData>();

            // the contacts are read on the session, which stays open until the page is disposed
            session = new OutlookSession();
            ContactFolder folder = session.Contacts;

            foreach(Contact c in folder.Items)
            {
                ContactData contact = new ContactData
                {
                    Contact = c,
                    Details = GetContactDetails(c)
                };

                contacts.Add(contact);
            }

            return contacts;
        }

        private ListViewController<TitleDetailsImageItem, ContactData> CreateListViewController()
        {
            ListViewController<TitleDetailsImageItem, ContactData> controller = new ListViewController<TitleDetailsImageItem, ContactData>(listView);
            controller.UpdateItem += controller_UpdateItem;
            controller.InitializeItem += controller_InitializeItem;
            controller.GetDescriptorFromValue += controller_GetDescriptorFromValue;

            // Fixed row height for every contact item.
            controller.ItemHeight = 120;

            // Adds 27 descriptors, one per character of groupLetters.
            foreach (char letter in groupLetters)
            {
                controller.GroupDescriptors.Add(new ItemGroupDescriptor<ContactData>(letter.ToString()));
            }

            return controller;
        }

        private void controller_InitializeItem(object sender, ItemControlGeneratorEventArgs<TitleDetailsImageItem> e)
        {
            // Attaches the item's bound ContactData to every command it raises, which ShowDetails
            // and OnDeleteContact read back from e.Object.
            e.Item.CommandRaised += (s, args) => args.Object = (s as Item).DataValue;
            e.Item.ContextMenu = itemMenu;
        }

        /// <summary>
        /// Picks the group from the upper-cased first character of FileAs. For example, "smith"
        /// gives 'S', which is index 19. An empty name gives '\0', and "3M" or 'Ä' are not found,
        /// so all three fall back to index 0 ('#').
        /// </summary>
        private void controller_GetDescriptorFromValue(object sender, GroupDescriptorEventArgs<ContactData> e)
        {
            ContactData contactData = e.Value;
            string name = contactData.Contact.FileAs;
            char firstChar = name.Length > 0 ? Char.ToUpper(name[0]) : '\0';

            int groupIndex = groupLetters.IndexOf(firstChar);
            if (groupIndex < 0)
                groupIndex = 0;

            e.Descriptor = e.GroupDescriptors[groupIndex];
        }

        /// <summary>
        /// Fills a recycled item. The title, command and details come from the contact, and the
        /// picture is looked up in the cache by Contact and created only on a miss.
        /// </summary>
        private void controller_UpdateItem(object sender, ItemControlGeneratorEventArgs<TitleDetailsImageItem> e)
        {
            TitleDetailsImageItem item = e.Item;
            item.TitleFont = FontPool.MediumRegularFont;

            ContactData contactData = e.Value as ContactData;
            Contact c = contactData.Contact;

            item.Title = c.FileAs;
            item.Command = ShowDetailsCommand;
            item.ImageColor = Color.White;

            Texture texture = null;
            if (!cachedPictures.TryGetValue(c, out texture))
            {
                Image picture = c.Picture;

                if (picture != null)
                    texture = CreateImage(c);
                else
                    texture = ImagePool.Contact;

                cachedPictures.Add(c, texture);
            }

            item.Image = texture;
            item.Details = contactData.Details;
        }
        /// <summary>
        /// Draws onto a 64×64 RGBA canvas cleared to fuchsia, scaling the picture to height 64
        /// while keeping its aspect ratio, anchored at the left. A 96×128 picture becomes 48 wide,
        /// leaving a 16-pixel fuchsia strip on the right. A 128×96 picture becomes 85 wide and is
        /// clipped at 64.
        /// </summary>
        private Texture CreateImage(Contact contact)
        {
            Texture texture = new Texture();

            Image image = contact.Picture;
            int origWidth = image.Width;
            int origHeight = image.Height;

            using(DrawingCanvas canvas = texture.CreateCanvas(64, 64, TextureFormat.Rgba, Color.Fuchsia))
            {
                Graphics g = canvas.Graphics;
                g.Clear(Color.Fuchsia);

                int width = 64 * origWidth / origHeight;

                g.DrawImage(image, new System.Drawing.Rectangle(0, 0, width, 64), new System.Drawing.Rectangle(0, 0, origWidth, origHeight), GraphicsUnit.Pixel);
            }

            return texture;
        }

        /// <summary>
        /// Builds up to three lines: email, one home-address line, and the home phone only when
        /// fewer than two blocks were added. With an email and a street plus city, the result is
        /// "email", then "street, postal city", with no phone line. The postal code is used only
        /// when a city is present.
        /// </summary>
        private string GetContactDetails(Contact contact)
        {
            StringBuilder sb = new StringBuilder();

            int blocks = 0;

            if (contact.Email1Address.Length > 0)
            {
                sb.AppendLine(contact.Email1Address);
                ++blocks;
            }

            if (contact.HomeAddressStreet.Length > 0 && contact.HomeAddressCity.Length > 0)
            {
                ++blocks;

                sb.Append(contact.HomeAddressStreet);
                sb.Append(", ");

                if (contact.HomeAddressPostalCode.Length > 0)
                    sb.Append(contact.HomeAddressPostalCode + " ");

                sb.AppendLine(contact.HomeAddressCity);
            }
            else if (contact.HomeAddressStreet.Length > 0)
            {
                sb.AppendLine(contact.HomeAddressStreet);
                ++blocks;
            }
            else if(contact.HomeAddressCity.Length>0)
            {
                ++blocks;

                if (contact.HomeAddressPostalCode.Length > 0)
                    sb.Append(contact.HomeAddressPostalCode + " ");

                sb.AppendLine(contact.HomeAddressCity);
            }


            if(blocks<2)
            {
                if (contact.HomeTelephoneNumber.Length > 0)
                    sb.AppendLine(contact.HomeTelephoneNumber);
            }

            return sb.ToString();
        }

        #region Command-Overrides

        protected override void OnShown()
        {
            base.OnShown();

            // Later entrances fade only.
            SetTransition(350, TransitionMask.Opacity, 350, TransitionMask.Opacity);

            // A kept-alive page is shown repeatedly, so contacts are loaded only on the first
            // showing.
            if (!isShown)
            {
                isShown = true;
                AfterShown();
            }
        }

        #endregion

        #region Toolbar

        private void CreateToolbar()
        {
            toolbar = new Toolbar();

            ToolbarButton backButton = new ToolbarButton
            {
                Content = SysImages.Back
            };

            ToolbarButton checkButton = new ToolbarButton
            {
                Content = SysImages.Check
            };

            backButton.Tap += (s,e) => GoBack();
            checkButton.Tap += (s, e) => 
            {
                // Takes the fourth entry of ItemsSource as a group and scrolls its third item into
                // view, but only when that group holds more than two values.
                ListViewGroup group = listView.ItemsSource[3] as ListViewGroup;
                if (group.Values.Count > 2)
                    group.BringItemIntoView(2, true);
            };

            toolbar.Buttons.AddRange(new ButtonBase[] { backButton, checkButton });

            Toolbar = toolbar;
        }

        #endregion

        private void OnShowDetailsCommand(object sender, CommandEventArgs args)
        {
            ShowDetails(this, args);
            // Marked handled after the navigation has been started.
            args.Handled = true;
        }

        private void ShowDetails(object sender, CommandEventArgs e)
        {
            ContactData contactData = e.Object as ContactData;
            if (contactData != null)
            {
                // Passes this page's Styled setting on to the details page.
                ContactDetailsPage page = new ContactDetailsPage
                {
                    Styled = this.Styled,
                    Contact = contactData,
                };

                NavigateTo(page, PageTransitions.ZoomExplode);
            }
        }

        #region ViewState

        public override object OnSaveViewState()
        {
            // OnLoadViewState reads this bag back; the offset is kept in yOffsetLoaded rather than
            // applied at once.
            return new bag()
            {
                Manager = TransitionManager,
                YOffset = listView.YOffset
            };
        }

        public override void OnLoadViewState(object viewState)
        {
            // State that is not a bag is ignored, leaving yOffsetLoaded at 0.
            var vs = viewState as bag;
            if (vs != null)
            {
                TransitionManager = vs.Manager;
                yOffsetLoaded = vs.YOffset;
            }
        }

        class bag
        {
            public VisualStateManager Manager;
            public int YOffset;
        }
        #endregion

        protected override void OnBack(HandledEventArgs e)
        {
            // Clears KeepAlive and leaves by vertical scale instead of the opacity-only transition
            // set in OnShown.
            KeepAlive = false;
            SetTransition(350, TransitionMask.ScaleY, 350, TransitionMask.Opacity | TransitionMask.ScaleY);

            base.OnBack(e);
        }

        protected override void OnHome(HandledEventArgs e)
        {
            KeepAlive = false;

            base.OnHome(e);
        }

        static ContactPage()
        {
            // Item and header managers share the same Normal state; when pressed, items turn
            // accent-colored and headers turn black, both with white text.
            itemManager = new VisualStateManager(new VisualState[]
            {
                new VisualState("Normal", new Transition[]
                {
                    new ColorTransition { Property=Control.ColorProperty, Duration=150},
                    new ColorTransition { Property=Control.TextColorProperty, Duration=10},
                }),

                new VisualState("Pressed", new Transition[]
                {
                    new ColorTransition { Property=Control.ColorProperty, To=PhoneColors.Accent, Duration=10},
                    new ColorTransition { Property=Control.TextColorProperty, To=Color.White, Duration=10},
                }),
            });

            itemHeaderManager = new VisualStateManager(new VisualState[]
            {
                new VisualState("Normal", new Transition[]
                {
                    new ColorTransition { Property=Control.ColorProperty, Duration=150},
                    new ColorTransition { Property=Control.TextColorProperty, Duration=10},
                }),

                new VisualState("Pressed", new Transition[]
                {
                    new ColorTransition { Property=Control.ColorProperty, To=PhoneColors.Black, Duration=10},
                    new ColorTransition { Property=Control.TextColorProperty, To=Color.White, Duration=10},
                }),
            });
        }
    }
}
