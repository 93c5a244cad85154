/*
 * Drives the password manager's category and label pages with simulated taps, key presses and
 * toolbar or row menus. It then checks what the pages show and what a newly created Context reads
 * back from the database. A fresh database is built before and after every test, so no test sees
 * another's saves. The static helpers here are also used by PasswordsEditTests: after each step
 * that changes page, Shown pumps until the expected page is current and updates the screen, and
 * only then do Find, Row, Tab and Tap act on its controls. Context.Create("master") reads the
 * stored data; Context.Current reads the objects the pages changed.
 */
using System;
using System.Linq;
using Bridezo.Controls;
using Bridezo.Core;
using Passwords;
using Passwords.Biz;
using Passwords.Controls;
using Passwords.Pages;
using Xunit;

namespace Bridezo.Tests
{
    /// <summary>
    /// The password manager's category and label jobs through its pages, on a database made
    /// afresh for each test.
    /// </summary>
    public class PasswordsCategoryTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so this rebuild runs before every
        /// test.
        /// </summary>
        public PasswordsCategoryTests()
        {
            PasswordsDatabase.Create();
        }

        /// <summary>
        /// Rebuilding again after the test leaves the shipped database for whatever runs next.
        /// </summary>
        public void Dispose()
        {
            PasswordsDatabase.Create();
        }

        /// <summary>
        /// Taps at the control's centre in screen coordinates, so the tap reaches the control
        /// through the screen as a finger would, instead of calling the control's handlers.
        /// </summary>
        internal static void Tap( Control control )
        {
            TestScreen.Tap( TestScreen.Center( control ) );
        }

        /// <summary>
        /// Pump returns true once the view is a T, and the Assert fails the test if it never
        /// becomes one. Update runs before the page is returned, so the controls a test then finds
        /// and taps are those of the updated page. The cast relies on the type check that was just
        /// pumped.
        /// </summary>
        internal static T Shown<T>() where T : Page
        {
            Assert.True( PasswordsTests.Pump( () => Screen.Current.View is T ) );
            Screen.Current.Update();
            return (T)Screen.Current.View;
        }

        /// <summary>
        /// Each character goes as its own KeyPress to Screen.Current, and nothing is focused here,
        /// so callers first tap a TextBox or open an editor page. Control characters travel the
        /// same way, such as the "\n" that PasswordsEditTests types to end an entry.
        /// </summary>
        internal static void Type( string text )
        {
            foreach ( char c in text )
                Screen.Current.KeyPress( new System.Windows.Forms.KeyPressEventArgs( c ) );
        }

        /// <summary>
        /// Index is the button's position in the Buttons list of the page's Toolbar. The action at
        /// each position depends on the page: for example, 0 saves an EditDetailsPage, and 1 on the
        /// category and label lists opens a blank editor.
        /// </summary>
        internal static void Press( Page page, int index )
        {
            Tap( ( (Toolbar)page.Toolbar ).Buttons[ index ] );
        }

        /// <summary>
        /// The toolbar is expanded and pumped until Transition reaches 1, so the items are tapped
        /// at their places after the expansion rather than partway through it. The pump's result is
        /// not asserted. Single throws when no item or more than one item carries the text.
        /// </summary>
        internal static void Menu( Page page, string text )
        {
            Toolbar toolbar = (Toolbar)page.Toolbar;
            toolbar.IsExpanded = true;
            PasswordsTests.Pump( () => toolbar.Transition >= 1 );
            Tap( toolbar.MenuItems.OfType<MenuItem>().Single( m => m.Text == text ) );
        }

        /// <summary>
        /// The context menu is shown directly instead of through a long press, and Update runs
        /// before the find. Single requires the menu to hold exactly one item, and that item is the
        /// one tapped.
        /// </summary>
        private static void LongPressMenu( Item row )
        {
            row.ContextMenu.Show( row );
            Screen.Current.Update();
            Tap( TestScreen.Find<MenuItem>( row.ContextMenu ).Single() );
        }

        /// <summary>
        /// Answers the question on the screen with its OK button.
        /// </summary>
        internal static void Answer( Func<bool> done )
        {
            // Return is sent as a key rather than as a tap. done describes the state the answer
            // should lead to, such as a category count dropping or the previous page coming back,
            // and the test fails if pumping never reaches it.
            Screen.Current.KeyDown( new System.Windows.Forms.KeyEventArgs( System.Windows.Forms.Keys.Return ) );
            Assert.True( PasswordsTests.Pump( done ) );
        }

        /// <summary>
        /// Header text is matched exactly, trailing space included, as in "indexed " and
        /// "alphabetic ". The returned control is the container of the TabControl's current page
        /// after the tap, and Single requires the page to hold one TabControl.
        /// </summary>
        private static Control Tab( Page page, string header )
        {
            Tap( Row<Label>( page, l => l.Text == header ) );
            return TestScreen.Find<TabControl>( page ).Single().Page.Container;
        }

        /// <summary>
        /// First throws when nothing matches; when several controls match, the first in
        /// TestScreen.Find's order is returned.
        /// </summary>
        internal static T Row<T>( Page page, Func<T, bool> match ) where T : Control
        {
            return TestScreen.Find<T>( page ).First( match );
        }

        /// <summary>
        /// The category lookup goes through Context.Current, so a login or Context.Create must come
        /// first. Single throws unless exactly one category has the name. The password comes back
        /// unsaved, and callers save it themselves.
        /// </summary>
        private static Password Add( string name, string category )
        {
            Password password = new Password() { Name = name };
            password.Categories = new[] { Context.Current.Categories.Single( c => c.Name == category ) };
            return password;
        }

        [Fact]
        public void AnAddedFieldIsChosenAmongTheLabelsThePasswordLacks()
        {
            PasswordsPage page = PasswordsTests.LoggedIn();
            Password mail = Add( "Mail", "E-Mail" );
            mail.Save();
            page.NavigateTo( new EditDetailsPage() { Password = mail }, PageTransitions.DetailsEditFlip );
            Press( Shown<EditDetailsPage>(), 1 );
            LabelPickerPage picker = Shown<LabelPickerPage>();
            // The picker is read on its indexed tab. The first three rows there are asserted, and
            // rows[1], Web Site, is the one tapped.
            IndexItem[] rows = TestScreen.Find<IndexItem>( Tab( picker, "indexed " ) );
            Assert.Equal( new[] { "User Name", "Web Site", "Card Number" }, rows.Take( 3 ).Select( i => i.Name ) );
            Tap( rows[ 1 ] );
            StringPickerPage editor = Shown<StringPickerPage>();
            // The typed text goes into the string editor for Web Site, and Press 0 accepts it and
            // returns to the edit page.
            Type( "mail.org" );
            Press( editor, 0 );
            Shown<EditDetailsPage>();
            // The check reads the in-memory password's fields, because the edit page itself was
            // never saved.
            Assert.Equal( "mail.org", mail.EditItems.Single( i => i.Name == "Web Site" ).Value );
        }

        [Fact]
        public void TheAddCategoriesTileChangesTheCategoriesSavedWithThePassword()
        {
            // A new, unsaved password is edited, and the only TextBox on the page takes its name.
            PasswordsTests.LoggedIn().NavigateTo( new EditDetailsPage() { Password = new Password() }, PageTransitions.FromBottom );
            EditDetailsPage edit = Shown<EditDetailsPage>();
            Tap( TestScreen.Find<TextBox>( edit ).Single() );
            Type( "Mail" );
            Tap( Row<TitleDetailsImageItem>( edit, i => i.Title == "Add Categories" ) );
            ChangeCategoriesPicker picker = Shown<ChangeCategoriesPicker>();
            Tap( Row<PickerItem>( picker, i => i.Title == "E-Mail" ) );
            Press( picker, 0 );
            edit = Shown<EditDetailsPage>();
            // The Notes tile is looked for on the edit page after the picker closes, before Press
            // 0 saves.
            Assert.Contains( "Notes", TestScreen.Find<TitleDetailsImageItem>( edit ).Select( i => i.Title ) );
            Press( edit, 0 );
            // A new context must find exactly one stored password, with exactly one category,
            // E-Mail.
            Assert.Equal( "E-Mail", Context.Create( "master" ).Passwords.Single().Categories.Single().Name );
        }

        [Fact]
        public void CategoriesAreListedWithTheirPasswordCounts()
        {
            PasswordsPage page = PasswordsTests.LoggedIn();
            Add( "Mail", "E-Mail" ).Save();
            Menu( page, "Edit Categories" );
            // IndexItem.Index is read as the count here: Mail is the only saved password and it is
            // in E-Mail, so the row shows 1.
            Assert.Equal( 1, Row<IndexItem>( Shown<CategoryPickerPage>(), i => i.Name == "E-Mail" ).Index );
        }

        [Fact]
        public void ANewCategoryIsSavedWithItsNameAndLabels()
        {
            Menu( PasswordsTests.LoggedIn(), "Edit Categories" );
            // Button 1 opens a blank EditCategoryPage. The name is typed without tapping a box
            // first, and only User Name is checked.
            Press( Shown<CategoryPickerPage>(), 1 );
            EditCategoryPage edit = Shown<EditCategoryPage>();
            Type( "Games" );
            Tap( Row<PickerItem>( edit, i => i.Title == "User Name" ) );
            Press( edit, 0 );
            Shown<CategoryPickerPage>();
            Category games = Context.Create( "master" ).Categories.Single( c => c.Name == "Games" );
            // Read back from a new context, the category must have the typed name and exactly the
            // one label checked.
            Assert.Equal( new[] { "User Name" }, games.Labels.Select( l => l.Name ) );
        }

        [Fact]
        public void ALabelCheckedInOneTabOfACategoryIsCheckedInTheOther()
        {
            Menu( PasswordsTests.LoggedIn(), "Edit Categories" );
            Tap( Row<IndexItem>( Shown<CategoryPickerPage>(), i => i.Name == "E-Mail" ) );
            EditCategoryPage edit = Shown<EditCategoryPage>();
            // Card Number is checked on the tab the page opens with, then looked up on the
            // alphabetic tab, where it must also show as selected.
            Tap( Row<PickerItem>( edit, i => i.Title == "Card Number" ) );
            Assert.True( TestScreen.Find<PickerItem>( Tab( edit, "alphabetic " ) ).First( i => i.Title == "Card Number" ).IsSelected );
            Press( edit, 0 );
            Shown<CategoryPickerPage>();
            // Here Context.Current is read, which is the context the page saved through.
            Assert.Contains( "Card Number", Context.Current.Categories.Single( c => c.Name == "E-Mail" ).Labels.Select( l => l.Name ) );
        }

        [Fact]
        public void ACategoryPageSetToNoCategoryClearsItsLists()
        {
            Menu( PasswordsTests.LoggedIn(), "Edit Categories" );
            Tap( Row<IndexItem>( Shown<CategoryPickerPage>(), i => i.Name == "E-Mail" ) );
            EditCategoryPage edit = Shown<EditCategoryPage>();
            Assert.NotEmpty( TestScreen.Find<PickerItem>( edit ) );
            // Setting Category to null and updating must remove every PickerItem the page held for
            // E-Mail.
            edit.Category = null;
            Screen.Current.Update();
            Assert.Empty( TestScreen.Find<PickerItem>( edit ) );
        }

        [Fact]
        public void UncheckAllLabelsLeavesTheCategoryNone()
        {
            Menu( PasswordsTests.LoggedIn(), "Edit Categories" );
            Tap( Row<IndexItem>( Shown<CategoryPickerPage>(), i => i.Name == "E-Mail" ) );
            EditCategoryPage edit = Shown<EditCategoryPage>();
            // The toolbar menu item unchecks every label at once, and no label may remain selected
            // before saving.
            Menu( edit, "Uncheck all labels" );
            Assert.DoesNotContain( TestScreen.Find<PickerItem>( edit ), i => i.IsSelected );
            Press( edit, 0 );
            Shown<CategoryPickerPage>();
            Assert.Empty( Context.Create( "master" ).Categories.Single( c => c.Name == "E-Mail" ).Labels );
        }

        [Fact]
        public void ACategoryIsDeletedAfterItsQuestionFromItsRowMenuAndFromItsPage()
        {
            Menu( PasswordsTests.LoggedIn(), "Edit Categories" );
            CategoryPickerPage picker = Shown<CategoryPickerPage>();
            LongPressMenu( Row<IndexItem>( picker, i => i.Name == "E-Mail" ) );
            // A fresh database starts with four categories here. The row menu's delete plus its
            // answer brings the count to 3. The delete button on Web Accounts' own page then
            // brings it to 2, leaving Bank Accounts and Bank Cards in that order.
            Answer( () => Context.Current.Categories.Count == 3 );
            Assert.DoesNotContain( "E-Mail", TestScreen.Find<IndexItem>( picker ).Select( i => i.Name ) );
            Tap( Row<IndexItem>( picker, i => i.Name == "Web Accounts" ) );
            Press( Shown<EditCategoryPage>(), 1 );
            Answer( () => Screen.Current.View is CategoryPickerPage );
            Assert.Equal( new[] { "Bank Accounts", "Bank Cards" }, Context.Create( "master" ).Categories.Select( c => c.Name ) );
        }

        [Fact]
        public void ADeletedCategoryLeavesTheListedPasswordsAndIsNotSavedBack()
        {
            PasswordsPage page = PasswordsTests.LoggedIn();
            Password mail = Add( "Mail", "E-Mail" );
            mail.Save();
            Menu( page, "Edit Categories" );
            CategoryPickerPage picker = Shown<CategoryPickerPage>();
            LongPressMenu( Row<IndexItem>( picker, i => i.Name == "E-Mail" ) );
            Answer( () => Context.Current.Categories.Count == 3 );
            picker.GoBack();
            // Back on the list, the Mail row's Details text must be empty once its only category
            // has gone.
            Assert.Equal( "", Shown<PasswordsPage>().TabView.AllListView.Items.OfType<TitleDetailsImageItem>().Single().Details );
            // Setting IsFavorite gives the password a change to save, since PasswordsDataTests
            // shows that Save on an unchanged password raises no PasswordSaved. The stored copy
            // must then have no categories, so the deleted category is not written back.
            mail.IsFavorite = true;
            mail.Save();
            Assert.Empty( Context.Create( "master" ).Passwords.Single().Categories );
        }

        [Fact]
        public void LabelsAreListedAToZAndByIndex()
        {
            Menu( PasswordsTests.LoggedIn(), "Edit Labels" );
            LabelPickerPage page = Shown<LabelPickerPage>();
            // The tab the page opens with lists names from A to Z, starting with Account Number
            // and Card Number. The indexed tab lists Index 0, 1 and 2 in order.
            Assert.Equal( new[] { "Account Number", "Card Number" }, TestScreen.Find<IndexItem>( page ).Take( 2 ).Select( i => i.Name ) );
            Assert.Equal( new[] { 0, 1, 2 }, TestScreen.Find<IndexItem>( Tab( page, "indexed " ) ).Take( 3 ).Select( i => i.Index ) );
        }

        [Fact]
        public void ANewLabelIsSavedWithItsNameAndTypeAndThenRenamed()
        {
            Menu( PasswordsTests.LoggedIn(), "Edit Labels" );
            Press( Shown<LabelPickerPage>(), 1 );
            EditLabelDetailPage edit = Shown<EditLabelDetailPage>();
            Tap( TestScreen.Find<TextBox>( edit ).Single() );
            Type( "Alias" );
            // GetType is compared exactly, so only a plain Button matches and any subclass of
            // Button on the page is passed over; this button opens the type picker.
            Tap( TestScreen.Find<Button>( edit ).Single( b => b.GetType() == typeof( Button ) ) );
            LabelTypePickerPage types = Shown<LabelTypePickerPage>();
            Tap( Row<TextItem>( types, i => i.Text == "Password" ) );
            Press( Shown<EditLabelDetailPage>(), 0 );
            LabelPickerPage labels = Shown<LabelPickerPage>();
            Tap( Row<IndexItem>( labels, i => i.Name == "Alias" ) );
            edit = Shown<EditLabelDetailPage>();
            Tap( TestScreen.Find<TextBox>( edit ).Single() );
            // The box is tapped at its centre, not its end, so the test does not check where "es"
            // lands in the name. Only the length is checked: 5 + 2 = 7.
            Type( "es" );
            Press( edit, 0 );
            Shown<LabelPickerPage>();
            // Exactly one label has an Id above 11, and it is the one added here. It goes after
            // the 11 shipped labels, which hold indexes 0 to 10, so it gets DisplayIndex 11.
            PasswordLabel label = Context.Create( "master" ).Labels.Single( l => l.Id > 11 );
            Assert.Equal( "Alias".Length + 2, label.Name.Length );
            Assert.Equal( ItemType.Password, label.ValueType );
            Assert.Equal( 11, label.DisplayIndex );
        }

        [Fact]
        public void AMovedLabelTakesItsPlaceAndIsSaved()
        {
            Menu( PasswordsTests.LoggedIn(), "Edit Labels" );
            LongPressMenu( Row<IndexItem>( Shown<LabelPickerPage>(), i => i.Name == "Account Number" ) );
            // The row menu opens LabelIndexPicker. Picking the row "1  Password", written with two
            // spaces, puts Account Number at position 1 behind User Name, with Password following
            // it.
            Tap( Row<TextItem>( Shown<LabelIndexPicker>(), i => i.Text == "1  Password" ) );
            Shown<LabelPickerPage>();
            Assert.Equal( new[] { "User Name", "Account Number", "Password" }, Context.Create( "master" ).Labels.Take( 3 ).Select( l => l.Name ) );
        }

        [Fact]
        public void ALabelIsDeletedAfterItsWarningWithThePasswordsFieldsOfIt()
        {
            PasswordsPage page = PasswordsTests.LoggedIn();
            Password visa = Add( "Visa", "Bank Cards" );
            // Bank Cards gives the unsaved password a Card Number field in EditItems, which is
            // filled in before the save.
            visa.EditItems.Single( i => i.Name == "Card Number" ).Value = "4111";
            visa.Save();
            Menu( page, "Edit Labels" );
            Tap( Row<IndexItem>( Shown<LabelPickerPage>(), i => i.Name == "Card Number" ) );
            Press( Shown<EditLabelDetailPage>(), 1 );
            Answer( () => Screen.Current.View is LabelPickerPage );
            // Every item left on the in-memory password must carry LabelId 0, and a new context
            // must no longer list the label.
            Assert.DoesNotContain( visa.Items, i => i.LabelId != 0 );
            Assert.DoesNotContain( "Card Number", Context.Create( "master" ).Labels.Select( l => l.Name ) );
        }

        [Fact]
        public void MovingALabelRenumbersTheOthersWithoutGaps()
        {
            Context context = Context.Create( "master" );
            PasswordLabel notes = context.Labels.Last(), user = context.Labels.First();
            // This is a worked case on 11 labels holding indexes 0 to 10. The last label is moved
            // to 0 and saved, then the first is given 20, past the end, and saved. Afterwards the
            // indexes still run from 0 to 10 with no gap, with the moved last label first and the
            // old first label last at 10. A new context must read the names in the same order.
            notes.DisplayIndex = 0;
            context.Save( notes );
            user.DisplayIndex = 20;
            context.Save( user );
            Assert.Equal( Enumerable.Range( 0, 11 ), context.Labels.Select( l => l.DisplayIndex ) );
            Assert.Same( notes, context.Labels.First() );
            Assert.Same( user, context.Labels.Last() );
            Assert.Equal( context.Labels.Select( l => l.Name ), Context.Create( "master" ).Labels.Select( l => l.Name ) );
        }
    }
}
