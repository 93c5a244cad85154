/*
 * Main window of the file browser, with a tree view that fills the window, a context menu at the
 * top and two soft buttons. The root directory is listed through FileUtil.Populate when the screen
 * loads or when the window is first shown. Deeper folders are filled on demand through the tree
 * view's Populate and AttachItem events. The folder listing is built on a worker thread while the
 * UI thread keeps a progress indicator moving. Preferences replace the tree view's Page with a
 * separate page descriptor, and showPrefs decides what the soft buttons do until the saved page is
 * restored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bridezo.Controls;
using Bridezo.OpenGL;
using System.Drawing;

using Base = Bridezo.Controls.Base;
using Classes = Bridezo.Controls.Classes;

using Layouts = Bridezo.Controls.Layouts;
using Animations = Bridezo.Animations;
using Interfaces = Bridezo.Controls.Interfaces;
using System.Threading;

namespace FileExplorer
    {
    public class ExplorerWindow : Window
        {

        #region Members

        private TreeView treeView;
        private ContextMenu menu;
        private MenuItem sortByItem;
        private Panel editPrefsPanel;

        private Classes.PageDescriptor editPrefs;
        /// <summary>
        /// Holds the page shown before preferences opened; GoBackToNode restores it.
        /// </summary>
        private Interfaces.IPage lastPage;

        #endregion

        #region C'tor

        public ExplorerWindow()
            {
            Color = Color.White;

            // The tree view and the menu must exist before SetButtons runs, because it reads
            // treeView.Page and assigns the menu to RightMenu.
            CreateTreeView();
            BuildMenu();
            // Passing true subscribes the button handlers; later calls pass false so the handlers
            // are not subscribed twice.
            SetButtons( true );

            Screen.Loaded += OnScreenLoaded;
            }

        private void CreatePageTransition()
            {
            PageContainer container = new PageContainer() { Margin = new Margin( 0 ) };
            Controls.Add( container );
            }

        #endregion

        #region IDisposable

        public override void Dispose()
            {
            menu.Dispose();

            base.Dispose();
            }

        #endregion

        private void BuildMenu()
            {
            menu = new ContextMenu() { Width = 320, MenuPosition = Bridezo.Controls.Classes.MenuPosition.Top };
            menu.BeginInit();
            MenuItem item = menu.AddItem( "Refresh" );
            item.Click += ( s, e ) => { Refresh(); };

            item = menu.AddItem( "Sort by" );
            item.AddItem( "Name", true ).Click += OnSortItemClick;
            item.AddItem( "Date Modified", false ).Click += OnSortItemClick;
            item.AddItem( "Size", false ).Click += OnSortItemClick;
            item.AddSeparator();
            item.AddItem( "Descending", false ).Click +=
                    ( s, e ) =>
                    {
                        MenuItem mi = (MenuItem)s;
                        // A null check state stays null; otherwise the check mark flips.
                        mi.Checked = mi.Checked == null ? default( bool? ) : !mi.Checked.Value;
                        SortFolder( sortMode );
                    };

            sortByItem = item;
            MenuItem editItem;
            menu.AddSeparator();
            editItem = menu.AddItem( "Edit" );
            editItem.AddItem( "Cut" );
            editItem.AddItem( "Copy" );
            editItem.AddItem( "Paste" );

            menu.AddItem( "Edit Mode" ).Click +=
                ( s, e ) =>
                    {
                    // Toggles the shared edit mode; the setter starts the slide animation when the
                    // value changes.
                    FileItemMode fm = FileItemMode.Modes;
                    fm.EditMode = !fm.EditMode;
                    };

            menu.AddSeparator();
            menu.AddItem( "Preferences..." ).Click += ( s, e ) => { EditPreferences(); };

            menu.AddSeparator();
            menu.AddItem( "Exit" ).Click += ( s, e ) => { Color = Color.White; Hide( Bridezo.UI.TransitionMask.SlideRight | Bridezo.UI.TransitionMask.Height ); };
            menu.EndInit();
            }

        private void SetButtons( bool setHandler )
            {
            RightButton.Text = "Menu";
            LeftButton.Text = "Back";

            if ( setHandler )
                {
                RightButton.Click += OnRightButtonClick;
                LeftButton.Click += OnLeftButtonClick;
                }

            // Back is enabled only below the top page, whose ParentPage is null.
            LeftButton.Enabled = !( treeView.Page.ParentPage == null );
            RightMenu = menu;
            }

        private void OnLeftButtonClick( object sender, EventArgs e )
            {
            // While preferences are shown, both soft buttons leave the preferences page; otherwise
            // Back moves up one level in the tree.
            if ( showPrefs )
                {
                GoBackToNode();
                }
            else
                {
                treeView.GoBack();
                }
            }

        private void OnRightButtonClick( object sender, EventArgs e )
            {
            if ( showPrefs )
                {
                GoBackToNode();
                }
            }

        private void CreateTreeView()
            {
            treeView = new TreeView()
            {
                Margin = new Margin( 0 ),
            };
            treeView.ItemHeight = FileItem.ItemHeight;
            treeView.Title = "My Device";
            treeView.PageLoaded += OnPageLoaded;
            treeView.PageLoading += OnPageLoading;
            treeView.Populate += OnPopulate;
            treeView.AttachItem += OnAttachItem;
            // A WaitItem stays in the list until the root listing clears the items.
            treeView.Items.Add( new WaitItem() );

            Controls.Add( treeView );

            // Gives the shared edit-mode object the tree view it uses to find the current page.
            FileItemMode.Modes.TreeView = treeView;
            }

        private void OnSortItemClick( object sender, EventArgs e )
            {
            MenuItem item = (MenuItem)sender;
            // Only the first three entries are sort fields; the separator and Descending after
            // them are left alone, and only the clicked entry ends up checked.
            for ( int i = 0; i < 3; i++ )
                {
                var mi = sortByItem.Items[i] as MenuItem;
                mi.Checked = item == mi;
                }

            SortFolder( sortByItem.Items.IndexOf( item ) );
            }

        /// <summary>
        /// The sort field last chosen: 0 name, 1 date modified, 2 size.
        /// </summary>
        private int sortMode;

        /// <summary>
        /// Lists the open folder again, folders then files, each sorted by the field and in the
        /// order that Descending gives.
        /// </summary>
        private void SortFolder( int sortMode )
            {
            this.sortMode = sortMode;
            bool descending = ( (MenuItem)sortByItem.Items[4] ).Checked == true;
            FileItem folder = treeView.Page as FileItem;
            List<string> directories = new List<string>();
            List<string> files = new List<string>();
            if ( folder == null )
                {
                foreach ( FileItem item in treeView.Items.GetAvailableItems().OfType<FileItem>() )
                    ( item.IsFolder ? directories : files ).Add( item.Path );
                }
            else if ( folder.Files != null )
                {
                for ( int i = 0; i < folder.Files.Count; i++ )
                    if ( !folder.Files[i].StartsWith( "?" ) )
                        ( i < folder.FileOffset ? directories : files ).Add( folder.Files[i] );
                }
            else
                {
                return;
                }

            Comparison<string> compare = ( a, b ) =>
                {
                int result = 0;
                if ( sortMode == 1 )
                    result = System.IO.Directory.GetLastWriteTime( a ).CompareTo( System.IO.Directory.GetLastWriteTime( b ) );
                else if ( sortMode == 2 && !System.IO.Directory.Exists( a ) )
                    result = new System.IO.FileInfo( a ).Length.CompareTo( new System.IO.FileInfo( b ).Length );
                if ( result == 0 )
                    result = string.Compare( a, b, StringComparison.OrdinalIgnoreCase );
                return descending ? -result : result;
                };
            directories.Sort( compare );
            files.Sort( compare );

            if ( folder == null )
                {
                FileUtil.Populate( treeView, directories.ToArray(), files.ToArray() );
                return;
                }
            // The headers are entries that OnAttachItem turns into ItemHeaders.
            folder.Files = new List<string>();
            if ( directories.Count > 0 )
                folder.Files.Add( "?Folders" );
            folder.Files.AddRange( directories );
            folder.FileOffset = folder.Files.Count;
            if ( files.Count > 0 )
                folder.Files.Add( "?Files" );
            folder.Files.AddRange( files );
            folder.Items.Clear();
            folder.Items.SetCount( folder.Files.Count );
            }

        private void OnAttachItem( object sender, TreeViewItemEventArgs e )
            {
            // With no parent item, e.Item is left unchanged. For a folder's child, the entry at
            // e.Index in the parent's Files list decides the new item.
            if ( e.ParentItem != null )
                {
                FileItem folder = (FileItem)e.ParentItem;
                int index = e.Index;
                string s = folder.Files[index];

                // An entry that starts with '?' becomes a section header with the text after the
                // '?', so "?Files" becomes a header that reads Files.
                if ( s.StartsWith( "?" ) )
                    {
                    e.Item = new ItemHeader() { Text = s.Remove( 0, 1 ) };
                    return;
                    }

                // Entries with an index below FileOffset are created as folders, and the rest as
                // files.
                e.Item = new FileItem( s, folder.FileOffset > index );
                }
            }

        private void OnPopulate( object sender, TreeViewEventArgs e )
            {
            FileItem item = (FileItem)e.Node;
            // Folders already populated and plain files are skipped, so e.NodeCount is left unset
            // for them.
            if ( item.Populated || !item.IsFolder )
                return;

            PopulateFolder( item );

            // The count includes header entries, because each header is also an index in Files
            // that OnAttachItem receives.
            e.NodeCount = item.Files.Count;
            }

        /// <summary>
        /// Populates the item's file/folder list
        /// </summary>
        private void PopulateFolder( FileItem item )
            {
            Screen.IsBusy = true;

            // The worker sets this event when item.Populate returns, and the UI thread waits on it
            // in 40 ms steps.
            ManualResetEvent resetEvent = new ManualResetEvent( false );
            ThreadPriority priority = Thread.CurrentThread.Priority;

            try
                {
                Thread thread = new Thread( () =>
                     {
                         item.Populate();
                         resetEvent.Set( );
                     } );
                thread.Priority = ThreadPriority.Normal;

                // The calling thread also runs at Normal priority during the wait, and its
                // original priority is restored in the finally block.
                Thread.CurrentThread.Priority = ThreadPriority.Normal;

                thread.Start();
                // Between waits, Screen.Progress keeps the busy indicator moving; Join then makes
                // sure the worker has ended before the event is closed.
                while ( !resetEvent.WaitOne( 40, false ) )
                    {
                    Screen.Progress();
                    }
                thread.Join();
                }
            finally
                {
                resetEvent.Close();
                Thread.CurrentThread.Priority = priority;
                }

            Screen.IsBusy = false;

            // Marking the item as populated after the listing stops OnPopulate from listing the
            // folder again.
            item.Populated = true;
            }

        private void OnPageLoading( object sender, PageEventArgs e )
            {
            // The preferences page also has no parent page, so it is named here to keep Back,
            // which acts as OK there, enabled.
            LeftButton.Enabled = !( e.NewPage.ParentPage == null ) || e.NewPage == editPrefs;
            // Any page change leaves edit mode; the setter does nothing if the mode is already
            // off.
            FileItemMode.Modes.EditMode = false;
            }

        private void OnPageLoaded( object sender, PageEventArgs e )
            {
            CleanupPreviousPage( e );
            }

        private void CleanupPreviousPage( PageEventArgs e )
            {
            }

        /// <summary>
        /// Set once the root has been listed, so whichever of OnShown and OnScreenLoaded runs
        /// second does not list it again.
        /// </summary>
        private bool shown = false;

        protected override void OnShown()
        {
            base.OnShown();

            if (!shown)
            {
                shown = true;
                FileUtil.Populate(treeView, System.IO.Path.DirectorySeparatorChar.ToString());
            }
        }

        public void OnScreenLoaded(object sender, EventArgs e)
        {
            // Unsubscribes first, so this handler runs only once.
            Screen.Loaded -= OnScreenLoaded;

            if (shown)
                return;
            shown = true;
            FileUtil.Populate(treeView, System.IO.Path.DirectorySeparatorChar.ToString());
        }

        /// <summary>
        /// True while the preferences page replaces the tree view's folder page; while it is set,
        /// both soft buttons call GoBackToNode.
        /// </summary>
        bool showPrefs = false;

        private void EditPreferences()
            {
            if ( editPrefsPanel == null )
                {
                editPrefsPanel = new Panel()
                {
                };
                editPrefsPanel.TextColor = Color.Black;

                Panel panel = editPrefsPanel;

                Button button = new Button() { Size = new Size( 80, 64 ), Text = "OK", Color = Color.Black };
                button.Click += ( s, e ) => { GoBackToNode(); };
                panel.Controls.Add( new Label()
                {
                    Bounds = new Rectangle( 12, 12, 120, 64 ),
                    Text = "Sort by",
                    Alignment = Alignment.Center,
                } );
                var cmbBox = new DropDownButton()
                {
                    Bounds = new Rectangle( 142, 12, 260, 64 ),
                    Text = "Name"
                };
                cmbBox.AddItems( new string[] { "Name", "Date Modified", "Size" } );
                panel.Controls.Add( cmbBox );

                panel.Controls.Add( new CheckBox()
                    {
                    Bounds = new Rectangle( 142, 76, 200, 48 ),
                    Text = "Ascending",
                    Checked = true
                    } );
                panel.Controls.Add( new CheckBox()
                    {
                    Bounds = new Rectangle( 142, 156, 320, 48 ),
                    Text = "Show Hidden Files",
                    Checked = true
                    } );
                panel.Controls.Add( new CheckBox()
                    {
                    Bounds = new Rectangle( 142, 204, 320, 48 ),
                    Text = "Show System Files",
                    Checked = true
                    } );
                // The page has no parent page and carries the OK button as its page button.
                editPrefs = new Classes.PageDescriptor()
                    {
                    Control = panel,
                    Title = "Preferences",
                    ParentPage = null,
                    Button = button,
                    };
                }

            showPrefs = true;

            // The menu is detached and the buttons are relabelled while preferences are shown;
            // SetButtons restores both later.
            RightMenu = null;
            LeftButton.Text = "OK";
            RightButton.Text = "Cancel";

            // The current folder page is saved before it is replaced, so GoBackToNode can return
            // to it.
            lastPage = treeView.Page;
            treeView.Page = editPrefs;
            }

        private void GoBackToNode()
            {
            showPrefs = false;
            treeView.Page = lastPage;
            // Restores the labels, the menu and the Back state for the restored page without
            // subscribing the handlers again.
            SetButtons( false );
            }

        /// <summary>
        /// Lists the open folder again from the disk, in the order the Sort by menu checks.
        /// </summary>
        public void Refresh()
            {
            FileItem folder = treeView.Page as FileItem;
            if ( folder == null )
                {
                FileUtil.Populate( treeView, System.IO.Path.DirectorySeparatorChar.ToString() );
                }
            else if ( folder.IsFolder )
                {
                PopulateFolder( folder );
                folder.Items.SetCount( folder.Files.Count );
                }
            SortFolder( sortMode );
            }
        }
    }
