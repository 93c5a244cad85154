/*
 * Drives the password manager through the single shared Screen.Current, as a user would: it logs
 * in, adds passwords and checks the lists, the filter, the details page and the long-press menu.
 * xUnit makes a new instance of the class for each test, so the constructor puts the database file
 * back to its saved state before every test. Most tests start from LoggedIn, which raises the OK
 * command on a LoginPage and then uses Pump to wait until the screen shows the PasswordsPage.
 * Saved passwords reach the page's lists only after a Screen.Current.Update, so each change is
 * followed by one before anything is checked.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Bridezo.Controls;
using Bridezo.Core;
using Bridezo.Debug;
using Passwords;
using Passwords.Biz;
using Passwords.Controls;
using Passwords.Pages;
using Xunit;

namespace Bridezo.Tests
{
    /// <summary>
    /// The password manager's jobs, on a fresh copy of its shipped database (master password
    /// "master").
    /// </summary>
    public class PasswordsTests
    {
        public PasswordsTests()
        {
            // The database sits next to the assembly that holds LoginPage; CodeBase is a URI, so
            // it is turned into a local path first.
            string dir = Path.GetDirectoryName( new Uri( typeof( LoginPage ).Assembly.CodeBase ).LocalPath );
            string db = Path.Combine( dir, "Passwords.sdf" ), orig = db + ".orig";
            // The first run keeps an untouched copy as "Passwords.sdf.orig". Every later run
            // copies it back over the live file, so passwords added by one test never show up in
            // another.
            if ( !File.Exists( orig ) )
                File.Copy( db, orig );
            File.Copy( orig, db, true );
        }

        /// <summary>
        /// Polls the condition up to 100 times, sleeping 50 ms and updating the screen each time,
        /// which gives roughly five seconds. It returns a final check, so a condition that becomes
        /// true on the last pass still counts.
        /// </summary>
        internal static bool Pump( Func<bool> done )
        {
            for ( int i = 0; i < 100 && !done(); i++ )
            {
                Thread.Sleep( 50 );
                Screen.Current.Update();
            }
            return done();
        }

        private static LoginPage ShowLogin()
        {
            LoginPage page = new LoginPage();
            page.Show();
            Screen.Current.Update();
            return page;
        }

        private static LoginPage Login( string password )
        {
            // Only fills in the password and raises OK; it does not wait for the result, so
            // callers follow it with Pump.
            LoginPage page = ShowLogin();
            page.Password = password;
            page.RaiseCommand( new CommandEventArgs( LoginPage.OkCommand ) );
            return page;
        }

        internal static PasswordsPage LoggedIn()
        {
            Login( "master" );
            // The cast below relies on this wait having seen the PasswordsPage become the current
            // view.
            Assert.True( Pump( () => Screen.Current.View is PasswordsPage ) );
            return (PasswordsPage)Screen.Current.View;
        }

        private static Password Add( string name, bool favorite )
        {
            Password password = new Password() { Name = name, IsFavorite = favorite };
            // The update after Save is what lets the open lists pick up the new row.
            password.Save();
            Screen.Current.Update();
            return password;
        }

        internal static string[] Titles( ListView list )
        {
            // Only password rows are taken; TextItem rows, such as the letter headers of the All
            // list, are skipped.
            return list.Items.OfType<TitleDetailsImageItem>().Select( i => i.Title ).ToArray();
        }

        [Fact]
        public void MasterPasswordOpensTheLists()
        {
            Assert.NotNull( LoggedIn().TabView );
        }

        internal static void Press( System.Windows.Forms.Keys key )
        {
            // Pump with a condition that is never true always runs all 100 passes, about five
            // seconds, so whatever the key starts has time to finish.
            Screen.Current.KeyDown( new System.Windows.Forms.KeyEventArgs( key ) );
            Pump( () => false );
        }

        [Fact]
        public void WrongPasswordAsksToRetryOrExit()
        {
            LoginPage page = Login( "wrong" );
            // After a wrong password the page is enabled again and is still the current view, so
            // the prompt is shown over it.
            Assert.True( Pump( () => page.Enabled ) );
            Assert.Same( page, Screen.Current.View );
            bool closed = false;
            EventHandler onClosed = delegate { closed = true; };
            // The handler is attached only around the key press and removed straight after,
            // because Screen.Current is shared by every test.
            Screen.Current.Closed += onClosed;
            Press( System.Windows.Forms.Keys.Escape );
            Screen.Current.Closed -= onClosed;
            Assert.True( closed );
            Assert.True( page.IsDisposed );
        }

        [Fact]
        public void ExitFromTheLoginPageAsksFirst()
        {
            LoginPage page = ShowLogin();
            page.RaiseCommand( new CommandEventArgs( LoginPage.CancelCommand ) );
            bool closed = false;
            EventHandler onClosed = delegate { closed = true; };
            Screen.Current.Closed += onClosed;
            // Raising Cancel alone must not close the screen; only confirming with Return does.
            Assert.False( closed );
            Press( System.Windows.Forms.Keys.Return );
            Screen.Current.Closed -= onClosed;
            Assert.True( closed );
        }

        [Fact]
        public void DebugInformationFromTheLoginPage()
        {
            LoginPage page = ShowLogin();
            // Monitor is set first so the assertion shows that the Debug command turned it off.
            DebuggerWindow.Monitor = true;
            page.RaiseCommand( new CommandEventArgs( PasswordCommands.Debug ) );
            Assert.False( DebuggerWindow.Monitor );
            // Escape is pressed afterwards so the following tests do not start on whatever the
            // command left on the screen.
            Press( System.Windows.Forms.Keys.Escape );
        }

        [Fact]
        public void TabsListAllByCategoryAndFavourites()
        {
            PasswordsPage page = LoggedIn();
            Add( "Bank", true );
            Add( "alpha", false );
            // "alpha" comes before "Bank", so the order ignores case; an ordinal comparison would
            // put "B" before "a". The headers "A" and "B" show that names are grouped by their
            // first letter in upper case.
            Assert.Equal( new[] { "alpha", "Bank" }, Titles( page.TabView.AllListView ) );
            Assert.Equal( new[] { "A", "B" }, page.TabView.AllListView.Items.OfType<TextItem>().Select( i => i.Text ).ToArray() );
            Assert.Equal( new[] { "Bank" }, Titles( page.TabView.FavesListView ) );
            // A password made with the three-argument constructor and then unmarked as a favourite
            // is saved; the favourites tab must still list only "Bank".
            Password unlisted = new Password( 0, "Gone", true );
            unlisted.IsFavorite = false;
            unlisted.Save();
            Assert.Equal( new[] { "Bank" }, Titles( page.TabView.FavesListView ) );
        }

        [Fact]
        public void FilterNarrowsAndMarksTheMatch()
        {
            PasswordsPage page = LoggedIn();
            Add( "Bank", false );
            Add( "Mail", false );
            page.RaiseCommand( new CommandEventArgs( PasswordCommands.FilterPasswords ) );
            // The typed keys go to the open filter. "an" matches "Bank" but not "Mail", and
            // Highlight holds the matched text.
            Screen.Current.KeyPress( new System.Windows.Forms.KeyPressEventArgs( 'a' ) );
            Screen.Current.KeyPress( new System.Windows.Forms.KeyPressEventArgs( 'n' ) );
            TitleDetailsImageItem item = page.TabView.AllListView.Items.OfType<TitleDetailsImageItem>().Single();
            Assert.Equal( "Bank", item.Title );
            Assert.Equal( "an", item.Highlight );
        }

        private static SearchPicker Filter( PasswordsPage page )
        {
            page.RaiseCommand( new CommandEventArgs( PasswordCommands.FilterPasswords ) );
            // The 600 ms sleep gives the filter time to open or close before it is looked up.
            // Single fails unless exactly one visible SearchPicker is under the page.
            Thread.Sleep( 600 );
            Screen.Current.Update();
            return TestScreen.Find<SearchPicker>( page ).Single();
        }

        [Fact]
        public void TheFilterOpensAgainAfterItClosed()
        {
            PasswordsPage page = LoggedIn();
            // Three commands in a row: the second is expected to close the filter and the third
            // must show it again.
            Filter( page );
            Filter( page );
            Assert.True( Filter( page ).Visible );
        }

        [Fact]
        public void TheFilterOpenedFromAnotherTabStaysOpenOverAll()
        {
            PasswordsPage page = LoggedIn();
            // The filter is opened with the third tab selected, yet the tab view must switch back
            // to the first one.
            page.TabView.Page = page.TabView.Pages[ 2 ];
            Assert.True( Filter( page ).IsShowing );
            Assert.Same( page.TabView.Pages[ 0 ], page.TabView.Page );
        }

        [Fact]
        public void TheFirstMatchShowsBelowTheOpenFilter()
        {
            PasswordsPage page = LoggedIn();
            Add( "Bank", false );
            SearchPicker picker = Filter( page );
            Screen.Current.KeyPress( new System.Windows.Forms.KeyPressEventArgs( 'a' ) );
            Screen.Current.Update();
            Item row = page.TabView.AllListView.Items.OfType<TitleDetailsImageItem>().Single();
            // The row's top must fall between the bottom edge of the picker and 800, so the open
            // filter does not cover the first match.
            Assert.InRange( row.PointToScreen( Point.Empty ).Y, picker.PointToScreen( new Point( 0, picker.Height ) ).Y, 800 );
        }

        [Fact]
        public void ARowShowsALineForEachOfItsCategories()
        {
            PasswordsPage page = LoggedIn();
            Password bank = new Password() { Name = "Bank" };
            // Every category whose name starts with "Bank" is attached. The lower bound below adds
            // 8, the title's line height, 4, two details lines and 8, so it holds only when at
            // least two category lines are laid out.
            bank.Categories = Context.Current.Categories.Where( c => c.Name.StartsWith( "Bank" ) ).ToArray();
            bank.Save();
            Screen.Current.Update();
            TitleDetailsImageItem row = page.TabView.AllListView.Items.OfType<TitleDetailsImageItem>().Single();
            Assert.InRange( row.Height, 8 + row.TitleFont.CharHeight + 4 + 2 * row.DetailsFont.CharHeight + 8, 800 );
        }

        [Fact]
        public void RowTapShowsDetailsAndFavouriteShowsInTheTab()
        {
            PasswordsPage page = LoggedIn();
            Add( "Bank", false );
            Screen.Current.Update();
            TestScreen.Tap( TestScreen.Center( page.TabView.AllListView.Items.OfType<TitleDetailsImageItem>().Single() ) );
            DetailsPage details = Assert.IsType<DetailsPage>( Screen.Current.View );
            Assert.Equal( "Bank", details.Password.Name );
            // The second toolbar button on the details page toggles the favourite; the check at
            // the end sees its effect in the favourites tab.
            ToolbarButton fave = (ToolbarButton)( (Toolbar)details.Toolbar ).Buttons[ 1 ];
            TestScreen.Tap( TestScreen.Center( fave ) );
            details.GoBack();
            // The page is read again from the screen after going back, and not taken from the
            // earlier variable.
            page = Assert.IsType<PasswordsPage>( Screen.Current.View );
            Assert.Equal( new[] { "Bank" }, Titles( page.TabView.FavesListView ) );
        }

        [Fact]
        public void LongPressMenuFavouritesTheRow()
        {
            PasswordsPage page = LoggedIn();
            Password password = Add( "Bank", false );
            Screen.Current.Update();
            Point point = TestScreen.Center( page.TabView.AllListView.Items.OfType<TitleDetailsImageItem>().Single() );
            Screen.Current.TouchDown( point );
            // Holding the touch for 900 ms, with an update before lifting, counts as a long press
            // and opens the row's context menu; its last item toggles the favourite.
            Thread.Sleep( 900 );
            Screen.Current.Update();
            Screen.Current.TouchUp( point );
            Screen.Current.Update();
            MenuItem fave = TestScreen.Find<MenuItem>( page.PasswordItemContextMenu ).Last();
            TestScreen.Tap( TestScreen.Center( fave ) );
            Assert.True( password.IsFavorite );
        }

        [Fact]
        public void BackMakesTheDetailsPageAgainFromItsViewState()
        {
            PasswordsPage page = LoggedIn();
            Password password = Add( "Bank", false );
            DetailsPage details = new DetailsPage() { Password = password };
            page.NavigateTo( details, PageTransitions.PasswordsDetailsFlip );
            // Moving on from the details page disposes it, so going back has to build a new
            // DetailsPage that holds the same Password object.
            details.NavigateTo( new LabelIndexPicker(), PageTransitions.FromBottom );
            Assert.True( details.IsDisposed );
            ( (Page)Screen.Current.View ).GoBack();
            DetailsPage again = Assert.IsType<DetailsPage>( Screen.Current.View );
            Assert.NotSame( details, again );
            Assert.Same( password, again.Password );
        }
    }
}
