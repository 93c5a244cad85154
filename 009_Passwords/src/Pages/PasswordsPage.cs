/*
 * Shows the password lists in a tab view with a search filter, and turns shared command events
 * into navigation and list refreshes. InitializePage builds the tab view, search picker,
 * controller and toolbar, and subscribes to the PasswordCommands events. Dispose detaches those
 * handlers, so the page keeps reacting to commands until it is disposed. Searching reads
 * Biz.Context.Current.Passwords and feeds the results to the controller's AllPasswordsController.
 * The search text is shared with list rendering through PasswordsControllerHelper.TextToHighlight.
 * View state saves and restores the scroll offsets of the three lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bridezo.Controls;
using Bridezo.Shapes;
using Bridezo.Windows;
using Passwords.Controls;
using Bridezo.Windows.Styles;
using Passwords.Utils;
using Passwords.Controllers;
using Bridezo.Shapes.Effects;
using Bridezo.Images;
using Bridezo.Debug;
using Bridezo.Navigation;
using Bridezo.UI;

namespace Passwords.Pages
{
    public class PasswordsPage : Page
    {
        private SearchPicker searchPicker;
        private PasswordsController controller;

        public PasswordsTab TabView { get; private set; }

        public readonly PasswordItemContextMenu PasswordItemContextMenu = new PasswordItemContextMenu();

        public PasswordsPage()
        {
            InitializePage();
        }

        /// <summary>
        /// Releases the context menu and controller before the base page, then detaches the four
        /// command handlers. Removing a newly built delegate works because delegate equality
        /// compares target and method, so each handler added in InitializePage is matched and
        /// removed.
        /// </summary>
        protected override void Dispose(bool dispose)
        {
            DisposeObject(PasswordItemContextMenu);
            DisposeObject(controller);

            base.Dispose(dispose);

            DebuggerWindow.Monitor = false;

            // turn off subscriptions
            PasswordCommands.Password.Executed -= new EventHandler<CommandEventArgs>(Password_Executed);
            PasswordCommands.EditPassword.Executed -= new EventHandler<CommandEventArgs>(OnEditPassword);
            PasswordCommands.FilterPasswords.Executed -= new EventHandler<CommandEventArgs>(OnFilterChanged);
            PasswordCommands.ChangeFave.Executed -= new EventHandler<CommandEventArgs>(OnChangeFave);
        }

        /// <summary>
        /// Closes the filter and clears the shared highlight text, so a search highlight does not
        /// outlive the page's visibility.
        /// </summary>
        protected override void OnHiding()
        {
            searchPicker.IsShowing = false;
            PasswordsControllerHelper.TextToHighlight = string.Empty;

            base.OnHiding();
        }

        /// <summary>
        /// Initializes the page.
        /// </summary>
        private void InitializePage()
        {
            Title = "PASSWORDS";

            // back transition for when the page is hidden
            BackTransition = PageTransitionMode.FadeOutOp;
            Styles = StylePool.Metro;
            SetTransition(500, TransitionMask.ControlTransitions, 350, TransitionMask.FadeOp);

            TabView = new PasswordsTab();
            // Both PageChanged and PageChanging go to OnPageChanged, so the tab check runs around
            // a tab switch as well as after it.
            TabView.PageChanged += new EventHandler(OnPageChanged);
            TabView.PageChanging += new EventHandler(OnPageChanged);

            searchPicker = new SearchPicker()
            {
                Margin = new Margin(0, 0, 0, null)
            };

            // The handler is attached before the controller exists, which is why
            // searchPicker_TextChanged checks controller for null.
            searchPicker.TextChanged += new EventHandler(searchPicker_TextChanged);

            Controls.Add(TabView);
            VisibleControls.AddLast(searchPicker);
            Style = StylePool.Window;

            // Must be assigned before any command can fire, because OnChangeFave and
            // OnFilterChanged use controller without a null check.
            controller = new PasswordsController(this);

            // subscribe to these command events
            PasswordCommands.Password.Executed += new EventHandler<CommandEventArgs>(Password_Executed);
            PasswordCommands.EditPassword.Executed += new EventHandler<CommandEventArgs>(OnEditPassword);
            PasswordCommands.FilterPasswords.Executed += new EventHandler<CommandEventArgs>(OnFilterChanged);
            PasswordCommands.ChangeFave.Executed += new EventHandler<CommandEventArgs>(OnChangeFave);

            Toolbar t = new Toolbar();

            t.AddButton(SysImages.Add, PasswordCommands.NewPassword);
            t.AddButton(SysImages.Find, PasswordCommands.FilterPasswords);

            t.Styles.SetClass<MenuItem>(new TextItemStyle()
            {
                Font = FontCache.MediumRegularFont,
                Padding = new Margin(20, 0, 20, 0),
            }
            );

            MenuItem editCategoriesItem = t.AddMenuItem("Edit Categories");
            editCategoriesItem.Tap += OnEditCategories;

            MenuItem editLabelsItem = t.AddMenuItem("Edit Labels");
            editLabelsItem.Tap += new EventHandler<TapEventArgs>(OnEditLabels);

            // Sync and Export are added disabled, so they appear in the menu but cannot be tapped.
            MenuItem syncItem = t.AddMenuItem("Sync with Server");
            syncItem.Enabled = false;

            MenuItem exportItem = t.AddMenuItem("Export");
            exportItem.Enabled = false;

            Toolbar = t;
        }

        /// <summary>
        /// Navigates through the hosting window's page rather than this page; the password handlers
        /// below call NavigateTo on this page instead.
        /// </summary>
        private void OnEditLabels(object sender, EventArgs e)
        {
            var page = new LabelPickerPage();
            var mainPage = base.Window as Page;
            mainPage.NavigateTo(page, PageTransitions.RotateLeft);
        }

        private void OnEditCategories(object sender, EventArgs e)
        {
            var page = new CategoryPickerPage();
            var mainPage = base.Window as Page;
            mainPage.NavigateTo(page, PageTransitions.RotateLeft);
        }

        /// <summary>
        /// Rebinds both lists after a favorite flag changes. Context.Favorites is recomputed from
        /// the passwords on every read, so the faves tab needs no separate step.
        /// </summary>
        private void OnChangeFave(object sender, CommandEventArgs e)
        {
            // simply force a rebind
            controller.AllPasswordsController.BindItems();
            controller.CategoryPasswordController.BindItems();
        }

        /// <summary>
        /// On any tab but the first, an open filter is closed by toggling it through
        /// OnFilterChanged, and the keyboard is hidden. For example, switching to the second tab
        /// while searching flips IsShowing to false, restores the A–Z grouping and clears the
        /// filter text.
        /// </summary>
        private void OnPageChanged(object sender, EventArgs e)
        {
            if (TabView.Pages.Count > 0 && TabView.Page != TabView.Pages[0])
            {
                if (searchPicker.IsShowing)
                {
                    OnFilterChanged(sender, e);
                }

                IsKeyboardVisible = false;
            }
        }

        void searchPicker_TextChanged(object sender, EventArgs e)
        {
            if (searchPicker != null && controller != null)
            {
                PasswordsControllerHelper.TextToHighlight = searchPicker.Filter;

                // Each text change replaces the data source with a fresh filtered result rather
                // than filtering the bound list in place.
                controller.AllPasswordsController.DataSource = GetFilteredPasswords(searchPicker.Filter);
            }
        }

        private void OnFilterChanged(object sender, EventArgs e)
        {
            // switch to the search page before the filter opens, as leaving another page closes it
            if (!searchPicker.IsShowing)
            {
                TabView.GotoSearchPage();
            }

            searchPicker.IsShowing = !searchPicker.IsShowing;

            // the list starts below the open filter, which covers the page's headers
            TabView.AllListView.Margin = new Margin(0, searchPicker.IsShowing ? searchPicker.Height - TabControl.HeaderHeight : 0, 0, 0);

            // Opening drops grouping so matches show as one flat list, while closing restores the
            // A–Z index. Both branches rebind the full password list.
            if (searchPicker.IsShowing)
            {
                controller.AllPasswordsController.GroupDescriptors.Clear();
                controller.AllPasswordsController.DataSource = Biz.Context.Current.Passwords;
            }
            else
            {
                PasswordsControllerHelper.SetControllerAzIndex(controller.AllPasswordsController);
                controller.AllPasswordsController.DataSource = Biz.Context.Current.Passwords;
            }

            if (searchPicker.IsShowing == false)
            {
                // Resetting the text after closing means the next open starts with an empty
                // filter.
                searchPicker.Filter = "";
            }
        }

        /// <summary>
        /// An empty or null filter returns a list copy of all passwords in context order. Otherwise
        /// the method returns a deferred query of case-insensitive substring matches ordered by
        /// Name, evaluated when the controller enumerates it. For example, "mail" matches both
        /// "Gmail" and "MAIL server".
        /// </summary>
        IEnumerable<Biz.Password> GetFilteredPasswords(string filter)
        {
            if (string.IsNullOrEmpty(filter) == true)
            {
                return Biz.Context.Current.Passwords.ToList();
            }

            return
                from pass in Biz.Context.Current.Passwords
                where pass.Name.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0
                orderby pass.Name
                select pass;
        }

        /// <summary>
        /// Opens the edit page for the password carried by the command. A command object that is
        /// not a Password arrives as null because of the as cast.
        /// </summary>
        private void OnEditPassword(object sender, Bridezo.Controls.CommandEventArgs e)
        {
            Passwords.Biz.Password password = e.Object as Biz.Password;
            var page = new EditDetailsPage()
            {
                Password = password,
            };

            NavigateTo(page, PageTransitions.RotateLeft);
        }

        private void Password_Executed(object sender, CommandEventArgs e)
        {
            Passwords.Biz.Password password = e.Object as Biz.Password;
            var page = new DetailsPage()
            {
                Password = password,
            };

            NavigateTo(page, PageTransitions.PasswordsDetailsFlip);
        }

        #region Stuff

        /// <summary>
        /// Captures the vertical scroll offset of each of the three list views, so returning to the
        /// page can restore the positions.
        /// </summary>
        public override object OnSaveViewState()
        {
            return new Bag()
            {
                AllOffset = TabView.AllListView.YOffset,
                CategoriesOffset = TabView.CategoriesListView.YOffset,
                FavesOffset = TabView.FavesListView.YOffset,
            };
        }

        public override void OnLoadViewState(object viewState)
        {
            // Restores offsets only when the state is a Bag, so a null or foreign state leaves the
            // lists where they are.
            Bag bag = viewState as Bag;

            if (bag != null)
            {
                TabView.AllListView.YOffset = bag.AllOffset;
                TabView.CategoriesListView.YOffset = bag.CategoriesOffset;
                TabView.FavesListView.YOffset = bag.FavesOffset;
            }
        }

        /// <summary>
        /// Private holder for the three offsets; its fields are public so the object initializer in
        /// OnSaveViewState can set them.
        /// </summary>
        class Bag
        {
            public int AllOffset;
            public int CategoriesOffset;
            public int FavesOffset;
        }

        #endregion
    }
}
