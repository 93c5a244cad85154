/*
 * Drives the file explorer window with simulated taps over a temporary folder that is built fresh
 * for every test. The constructor writes the folder tree, clears the shared edit-mode flag, and
 * shows a plain Page beneath the explorer. It then opens the ExplorerWindow, finds its one
 * TreeView, and fills it with the folder's listing; Dispose deletes the folder again. Helpers find
 * rows by file name, open "sub", walk the soft-key menu, and delete either through a confirm
 * dialog or through the edit-mode delete buttons. Wait pauses between steps so transitions finish
 * before the next tap. One test instead starts the explorer program as its own process and clicks
 * it through commands passed to CalculatorWindowTests.Run.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Bridezo.Controls;
using Bridezo.Controls.Interfaces;
using Bridezo.Core;
using FileExplorer;
using Xunit;

namespace Bridezo.Tests
{
    /// <summary>
    /// The file explorer over a folder made for each test: "sub" with a.txt (1 byte) and
    /// b.txt (3 bytes), and top.txt beside it.
    /// </summary>
    public class FileExplorerTests : IDisposable
    {
        /// <summary>
        /// A fresh directory name under the temp folder for each instance; xUnit builds a new
        /// instance for every test, so tests never share files. The "N" format writes the Guid
        /// without hyphens.
        /// </summary>
        private readonly string folder = Path.Combine( Path.GetTempPath(), "explorer-" + Guid.NewGuid().ToString( "N" ) );
        private readonly ExplorerWindow window;
        private readonly TreeView tree;

        public FileExplorerTests()
        {
            // CreateDirectory also makes the missing parent, so one call creates both the test
            // root and "sub".
            Directory.CreateDirectory( Path.Combine( folder, "sub" ) );
            File.WriteAllText( Path.Combine( folder, "sub", "a.txt" ), "a" );
            File.WriteAllText( Path.Combine( folder, "sub", "b.txt" ), "bbb" );
            // top.txt is the only file at the root, so the root lists one folder and one file.
            File.WriteAllText( Path.Combine( folder, "top.txt" ), "top" );
            // EditMode is reached through the static FileItemMode.Modes, so it outlives a test
            // instance; resetting it here keeps a test that ended in edit mode from starting the
            // next test in edit mode.
            FileItemMode.Modes.EditMode = false;
            // The plain Page is shown first so it lies beneath the explorer;
            // ExitReturnsToTheWindowBefore expects to find it again as the current view.
            TestScreen.Show( new Page() );
            window = new ExplorerWindow();
            window.Show();
            // Single fails the setup unless the window holds exactly one TreeView.
            tree = TestScreen.Find<TreeView>( window ).Single();
            // The folder becomes the tree's root page, and the Update after it lets the rows get
            // their bounds so their centers can be tapped.
            FileUtil.Populate( tree, folder );
            Screen.Current.Update();
        }

        public void Dispose()
        {
            // The recursive delete also removes files and folders that a test adds during its run.
            Directory.Delete( folder, true );
        }

        /// <summary>
        /// Sleeps so time-based transitions can run out, then draws one frame so the screen
        /// reflects the time that passed.
        /// </summary>
        private static void Wait( int milliseconds )
        {
            Thread.Sleep( milliseconds );
            Screen.Current.Update();
        }

        private FileItem Row( string name )
        {
            // Matches by file name only, so a name must be unique among the window's rows; Single
            // throws on zero or several matches, which fails the test.
            return TestScreen.Find<FileItem>( window ).Single( i => Path.GetFileName( i.Path ) == name );
        }

        private FileItem OpenSub()
        {
            TestScreen.Tap( TestScreen.Center( Row( "sub" ) ) );
            // After the tap, the tree's current page is the FileItem of the opened folder, so the
            // cast holds only if the tap opened it.
            return (FileItem)tree.Page;
        }

        /// <summary>
        /// Opens the Menu soft key's menu and taps the items of the path, a sub menu's after its
        /// item.
        /// </summary>
        private void Menu( params string[] path )
        {
            TestScreen.Tap( TestScreen.Center( window.RightButton ) );
            // The top-level items are read once the soft key has opened the menu. Each tapped
            // item's Items then becomes the list searched for the next text, so "Sort by", "Size"
            // picks Size from the Sort by sub menu.
            var items = window.RightMenu.Controls.ToList();
            foreach ( string text in path )
            {
                // The pause before each lookup lets the menu or sub menu finish appearing, so the
                // tap lands where the item ends up.
                Wait( 400 );
                MenuItem item = items.OfType<MenuItem>().Single( i => i.Text == text );
                TestScreen.Tap( TestScreen.Center( item ) );
                items = item.Items;
            }
            // A last pause lets the chosen action run and the menu close before the test checks
            // results.
            Wait( 400 );
        }

        /// <summary>
        /// Taps Delete in the open file's page, then the confirm dialog's OK or Cancel where the
        /// dialog puts them.
        /// </summary>
        private void Delete( bool ok )
        {
            // The Delete key is looked up in the tree, which shows the open file's page.
            TestScreen.Tap( TestScreen.Center( TestScreen.Key( tree, "Delete" ) ) );
            Wait( 600 );
            // OK and Cancel are tapped at fixed screen points instead of being looked up, so these
            // coordinates must follow the confirm dialog's layout.
            TestScreen.Tap( new System.Drawing.Point( ok ? 374 : 204, 392 ) );
            Wait( 600 );
        }

        /// <summary>
        /// Turns Edit Mode on and deletes the row with its delete button and Delete?.
        /// </summary>
        private void DeleteInEditMode( FileItem row )
        {
            Menu( "Edit Mode" );
            // The row is tapped, then its only ImageButton; after a pause the row holds a
            // "Delete?" button, and tapping that deletes the file.
            TestScreen.Tap( TestScreen.Center( row ) );
            TestScreen.Tap( TestScreen.Center( TestScreen.Find<ImageButton>( row ).Single() ) );
            Wait( 400 );
            TestScreen.Tap( TestScreen.Center( TestScreen.Find<Button>( row ).Single( b => b.Text == "Delete?" ) ) );
        }

        [Fact]
        public void StartMenuOpensTheExplorerFromItsLens()
        {
            var menu = TestScreen.Show( new MainMenu() );
            var entry = TestScreen.Find<StartMenuItem>( menu ).Single();
            // Tapping the start-menu entry gives it a lens item tied to the same MainMenu window,
            // and tapping that lens makes an ExplorerWindow the current view.
            TestScreen.Tap( TestScreen.Center( entry ) );
            var lens = ( (ILensItem)entry ).LensItem;
            Assert.Same( menu, lens.Window );
            TestScreen.Tap( TestScreen.Center( lens ) );
            Assert.IsType<ExplorerWindow>( Screen.Current.View );
        }

        [Fact]
        public void ExitReturnsToTheWindowBefore()
        {
            // Exit closes the explorer, and the Page shown in the constructor becomes the view
            // again.
            Menu( "Exit" );
            Assert.IsType<Page>( Screen.Current.View );
        }

        [Fact]
        public void RootListsFoldersThenFilesWithSizeDateAndIcon()
        {
            // Items mixes section headers and file rows; the cast takes a header's text or a row's
            // file name, which gives the order Folders, sub, Files, top.txt.
            var texts = tree.Items.Select( i => i is ItemHeader ? ( (ItemHeader)i ).Text : Path.GetFileName( ( (FileItem)i ).Path ) );
            Assert.Equal( new[] { "Folders", "sub", "Files", "top.txt" }, texts.ToArray() );
            FileItem top = Row( "top.txt" );
            // The icon may arrive after the row is made, so the loop polls up to 50 times at 20
            // ms, one second in all, and the NotNull below fails only if it never comes.
            for ( int i = 0; i < 50 && top.Icon == null; i++ )
                Thread.Sleep( 20 );
            // top.txt holds three characters, written as three bytes, so its size reads "3 B".
            Assert.Equal( "3 B", top.FileSize );
            Assert.Equal( File.GetLastWriteTime( top.Path ).ToShortDateString(), top.DateModified );
            Assert.NotNull( top.Icon );
        }

        [Fact]
        public void TappingAFolderListsItOnItsOwnPage()
        {
            FileItem sub = OpenSub();
            Assert.Equal( "sub", sub.Title );
            Assert.True( sub.Populated );
            // Files keeps a leading entry that starts with "?" beside the full paths; only the two
            // paths become FileItem rows, as the next assertion shows.
            Assert.Equal( new[] { "?A", Path.Combine( folder, "sub", "a.txt" ), Path.Combine( folder, "sub", "b.txt" ) }, sub.Files.ToArray() );
            Assert.Equal( new[] { "a.txt", "b.txt" }, TestScreen.Find<FileItem>( tree ).Select( i => Path.GetFileName( i.Path ) ).ToArray() );
            // The busy state must be cleared once the listing is done.
            Assert.False( Screen.Current.IsBusy );
        }

        [Fact]
        public void BackGoesUpAndIsDisabledAtTheRoot()
        {
            // The left soft key is Back, and it stays disabled while the current page has no
            // parent.
            Assert.False( window.LeftButton.Enabled );
            OpenSub();
            Assert.True( window.LeftButton.Enabled );
            TestScreen.Tap( TestScreen.Center( window.LeftButton ) );
            // One Back from "sub" returns to the parentless root page.
            Assert.Null( tree.Page.ParentPage );
            Assert.False( window.LeftButton.Enabled );
        }

        [Fact]
        public void MenuSoftKeyOpensTheMenuAndATapBesideClosesIt()
        {
            TestScreen.Tap( TestScreen.Center( window.RightButton ) );
            Wait( 400 );
            Assert.True( window.RightMenu.IsShown );
            // The menu opens above the soft key: its bottom edge is at or above the button's top.
            Assert.True( window.RightMenu.Bounds.Bottom <= window.RightButton.Y );
            // A tap away from the menu closes it without choosing an item.
            TestScreen.Tap( new System.Drawing.Point( 20, 200 ) );
            Assert.False( window.RightMenu.IsShown );
        }

        [Fact]
        public void RefreshListsTheOpenFolderAgain()
        {
            FileItem sub = OpenSub();
            // c.txt is written after "sub" was listed, so only Refresh can bring it in; in name
            // order it comes last.
            File.WriteAllText( Path.Combine( folder, "sub", "c.txt" ), "c" );
            Menu( "Refresh" );
            Assert.Equal( "c.txt", Path.GetFileName( sub.Files.Last() ) );
            Assert.Contains( "c.txt", TestScreen.Find<FileItem>( tree ).Select( i => Path.GetFileName( i.Path ) ) );
        }

        [Fact]
        public void SortBySizeAndDescendingReorderTheOpenFolder()
        {
            FileItem sub = OpenSub();
            // c.txt gets two bytes, so by size the order is a (1), c (2), b (3).
            File.WriteAllText( Path.Combine( folder, "sub", "c.txt" ), "cc" );
            Menu( "Refresh" );
            Menu( "Sort by", "Size" );
            // Skip(1) drops the leading header entry of Files.
            Assert.Equal( new[] { "a.txt", "c.txt", "b.txt" }, sub.Files.Skip( 1 ).Select( Path.GetFileName ).ToArray() );
            // Descending reverses the size order to b, c, a.
            Menu( "Sort by", "Descending" );
            Assert.Equal( new[] { "b.txt", "c.txt", "a.txt" }, sub.Files.Skip( 1 ).Select( Path.GetFileName ).ToArray() );
            Menu( "Sort by", "Name" );
            // Switching back to Name keeps Descending on, so the names run c, b, a.
            Assert.Equal( new[] { "c.txt", "b.txt", "a.txt" }, TestScreen.Find<FileItem>( tree ).Select( i => Path.GetFileName( i.Path ) ).ToArray() );
        }

        [Fact]
        public void EditModeSlidesTheRowsOutAndBack()
        {
            OpenSub();
            FileItem a = Row( "a.txt" );
            Menu( "Edit Mode" );
            // The flag turns on at once, while the rows are still sliding.
            Assert.True( FileItemMode.Modes.EditMode );
            Wait( 400 );
            // Once the slide is done, each row is shifted by DelBtnSize, which makes room for its
            // delete button.
            Assert.Equal( FileItem.DelBtnSize, a.Offset );
            // The folder page's Button shows as pressed while edit mode is on.
            Assert.True( ( (FileItem)tree.Page ).Button.IsDown );
            Menu( "Edit Mode" );
            // After the second toggle and Menu's closing pause, the row is back at offset 0 and
            // the flag is off.
            Assert.Equal( 0, a.Offset );
            Assert.False( FileItemMode.Modes.EditMode );
        }

        [Fact]
        public void DeleteAsksFirstAndOkDeletesTheFile()
        {
            OpenSub();
            string path = Row( "a.txt" ).Path;
            TestScreen.Tap( TestScreen.Center( Row( "a.txt" ) ) );
            // Cancel keeps the file and leaves the file's own page open.
            Delete( false );
            Assert.True( File.Exists( path ) );
            Assert.Equal( "a.txt", tree.Page.Title );

            // OK deletes the file and returns to the folder page, which then lists only b.txt.
            Delete( true );
            Assert.False( File.Exists( path ) );
            Assert.Equal( "sub", tree.Page.Title );
            Assert.Equal( new[] { "b.txt" }, TestScreen.Find<FileItem>( tree ).Select( i => Path.GetFileName( i.Path ) ).ToArray() );
        }

        [Fact]
        public void PreferencesOpenAndCancelReturns()
        {
            OpenSub();
            Menu( "Preferences..." );
            // Preferences swaps the soft keys: the left one reads OK, the right menu is removed,
            // and the right key cancels.
            Assert.Equal( "Preferences", tree.Page.Title );
            Assert.Equal( "OK", window.LeftButton.Text );
            Assert.Null( window.RightMenu );
            TestScreen.Tap( TestScreen.Center( window.RightButton ) );
            // Cancelling returns to the folder page and brings back Back and the menu.
            Assert.Equal( "sub", tree.Page.Title );
            Assert.Equal( "Back", window.LeftButton.Text );
            Assert.NotNull( window.RightMenu );
        }

        [Fact]
        public void TreeViewMakesOnlyTheItemsInViewAndGoBackStopsAtTheTop()
        {
            // Forty empty files, f00 to f39, make the folder longer than one screen.
            for ( int i = 0; i < 40; i++ )
                File.WriteAllText( Path.Combine( folder, "sub", "f" + i.ToString( "00" ) ), "" );
            FileItem sub = OpenSub();
            // Items counts every entry of Files, but GetAvailableItems yields only the rows
            // actually made, which for one screen must be between 8 and 12.
            Assert.Equal( sub.Files.Count, sub.Items.Count );
            int made = sub.Items.GetAvailableItems().Count();
            Assert.InRange( made, 8, 12 );
            // The first GoBack leaves "sub"; the second, called at the root, must leave the root
            // in place.
            tree.GoBack();
            tree.GoBack();
            Assert.Null( tree.Page.ParentPage );
        }

        [Fact]
        public void MyDeviceOpensTheRootInTheProgramsOwnWindow()
        {
            // Runs FileExplorer.exe under mono as a separate process. The path is quoted so that
            // spaces in the base directory survive, and UseShellExecute is off so the process can
            // be started directly.
            using ( Process explorer = Process.Start( new ProcessStartInfo( "mono", "\"" + Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "FileExplorer.exe" ) + "\"" ) { UseShellExecute = false } ) )
            {
                // The window has no manager to move it: it opens at the screen's corner.
                CalculatorWindowTests.Run( "search --sync --pid " + explorer.Id );
                // Fixed sleeps let the window draw and let each click take effect; the clicks are
                // fixed points measured from the screen's corner.
                Thread.Sleep( 2000 );
                CalculatorWindowTests.Run( "mousemove 90 45 click 1" );
                Thread.Sleep( 1000 );
                CalculatorWindowTests.Run( "mousemove 200 170 click 1" );
                Thread.Sleep( 3000 );
                // The test passes if the program is still running after the clicks; Kill then ends
                // it so it does not outlive the test.
                Assert.False( explorer.HasExited );
                explorer.Kill();
            }
        }

        [Fact]
        public void AFolderThatCannotBeReadOpensEmpty()
        {
            // The root is replaced by one Linux folder that an unprivileged process normally
            // cannot list, with no files.
            FileUtil.Populate( tree, new[] { "/proc/1/map_files" }, new string[ 0 ] );
            Screen.Current.Update();
            // Before, the listing's worker died and the tap waited for it for ever.
            Thread tap = new Thread( () => TestScreen.Tap( TestScreen.Center( Row( "map_files" ) ) ) ) { IsBackground = true };
            tap.Start();
            Assert.True( tap.Join( 5000 ) );
            Assert.Equal( "map_files", tree.Page.Title );
            // The unreadable folder opens with an empty Files list, and the busy state is cleared.
            Assert.Empty( ( (FileItem)tree.Page ).Files );
            Assert.False( Screen.Current.IsBusy );
        }

        [Fact]
        public void DeleteInEditModeDeletesTheFile()
        {
            OpenSub();
            FileItem a = Row( "a.txt" );
            DeleteInEditMode( a );
            // The row still holds its path after the delete, so this check goes to the disk.
            Assert.False( File.Exists( a.Path ) );
            // Edit mode is turned off before Refresh, and the refreshed listing shows only b.txt.
            Menu( "Edit Mode" );
            Menu( "Refresh" );
            Assert.Equal( new[] { "b.txt" }, TestScreen.Find<FileItem>( tree ).Select( i => Path.GetFileName( i.Path ) ).ToArray() );
        }

        [Fact]
        public void DeletingAFileRowKeepsTheFoldersBeforeItFolders()
        {
            // Folder d gives "sub" both a Folders and a Files section.
            Directory.CreateDirectory( Path.Combine( folder, "sub", "d" ) );
            FileItem sub = OpenSub();
            FileItem a = Row( "a.txt" );
            DeleteInEditMode( a );
            Menu( "Edit Mode" );
            Menu( "Sort by", "Name" );
            // After deleting a.txt and sorting again, d must stay under the folders header and
            // b.txt under the files header.
            Assert.Equal( new[] { "?Folders", "d", "?Files", "b.txt" }, sub.Files.Select( Path.GetFileName ).ToArray() );
        }

        [Fact]
        public void RefreshKeepsTheChosenSort()
        {
            FileItem sub = OpenSub();
            File.WriteAllText( Path.Combine( folder, "sub", "c.txt" ), "cc" );
            // The sort is chosen before Refresh, and the reloaded listing still follows size order
            // a, c, b.
            Menu( "Sort by", "Size" );
            Menu( "Refresh" );
            Assert.Equal( new[] { "a.txt", "c.txt", "b.txt" }, sub.Files.Skip( 1 ).Select( Path.GetFileName ).ToArray() );
        }

        [Fact]
        public void EditModeIgnoresTheTopPageAndEndsOnlyWhenTheSlideEnds()
        {
            // On the root page, Edit Mode leaves the flag off.
            Menu( "Edit Mode" );
            Assert.False( FileItemMode.Modes.EditMode );
            OpenSub();
            // The flag is set directly on the folder page, and the Wait lets the slide in finish.
            FileItemMode.Modes.EditMode = true;
            Wait( 400 );
            // Turning the flag off starts the slide back; until the slide ends, EditMode still
            // reads true and Animating is set.
            FileItemMode.Modes.EditMode = false;
            Assert.True( FileItemMode.Modes.EditMode );
            Assert.True( FileItemMode.Modes.Animating );
            // After the second pause the slide is over and both flags read false.
            Wait( 400 );
            Assert.False( FileItemMode.Modes.EditMode );
            Assert.False( FileItemMode.Modes.Animating );
        }
    }
}
