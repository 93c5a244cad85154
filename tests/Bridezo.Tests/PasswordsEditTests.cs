/*
 * Edits stored and new passwords through EditDetailsPage and the editor pages opened from its
 * field tiles, reusing the page helpers of PasswordsCategoryTests on a database rebuilt around
 * each test. Stored saves a password with one field directly through the model. Edit opens the
 * edit page for that password from whichever page is current, and EditField taps a field's tile
 * and waits for its editor. Results are read from the in-memory password through Value, or from a
 * new Context. One test runs the whole program on its own STA thread and drives it through
 * Form.Invoke; the last two call the model and PasswordUtility without any pages.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using Bridezo.Controls;
using Bridezo.Core;
using Bridezo.WinControls;
using Passwords;
using Passwords.Biz;
using Passwords.Controls;
using Passwords.Pages;
using Passwords.Utils;
using Xunit;
using Application = System.Windows.Forms.Application;
using Form = System.Windows.Forms.Form;
using MethodInvoker = System.Windows.Forms.MethodInvoker;

namespace Bridezo.Tests
{
    /// <summary>
    /// Editing passwords and their fields through the password manager's pages, on a fresh database.
    /// </summary>
    public class PasswordsEditTests : IDisposable
    {
        public PasswordsEditTests()
        {
            PasswordsDatabase.Create();
        }

        public void Dispose()
        {
            PasswordsDatabase.Create();
        }

        /// <summary>
        /// The label lookup uses Context.Current, so a test logs in first. The item is added to the
        /// password before its value is set, and then the password is saved.
        /// </summary>
        private static Password Stored( string name, string label, string value )
        {
            Password password = new Password() { Name = name };
            PasswordItem item = new PasswordItem( password, Context.Current.Labels.First( l => l.Name == label ) );
            password.AddItem( item );
            item.Value = value;
            password.Save();
            return password;
        }

        private static string Value( Password password, string label )
        {
            // Single needs exactly one field with that label name in EditItems.
            return password.EditItems.Single( i => i.Name == label ).Value;
        }

        /// <summary>
        /// NavigateTo is called on the current page, and Shown waits until the edit page is
        /// current.
        /// </summary>
        private static EditDetailsPage Edit( Password password )
        {
            ( (Page)Screen.Current.View ).NavigateTo( new EditDetailsPage() { Password = password }, PageTransitions.DetailsEditFlip );
            return PasswordsCategoryTests.Shown<EditDetailsPage>();
        }

        /// <summary>
        /// Taps the field's tile on the edit page and waits for an editor page of type T; each test
        /// passes the editor type that its field opens.
        /// </summary>
        private static T EditField<T>( EditDetailsPage edit, string label ) where T : Page
        {
            PasswordsCategoryTests.Tap( PasswordsCategoryTests.Row<TitleDetailsImageItem>( edit, i => i.Title == label ) );
            return PasswordsCategoryTests.Shown<T>();
        }

        [Fact]
        public void TheRowMenuEditsThePasswordAndItsNewNameIsSavedAndListed()
        {
            PasswordsPage page = PasswordsTests.LoggedIn();
            Stored( "Bank", "User Name", "me" );
            // The list is updated so the stored password shows as its single row before the
            // context menu is opened; the menu's first item opens the edit page.
            Screen.Current.Update();
            Item row = page.TabView.AllListView.Items.OfType<TitleDetailsImageItem>().Single();
            row.ContextMenu.Show( row );
            Screen.Current.Update();
            PasswordsCategoryTests.Tap( TestScreen.Find<MenuItem>( row.ContextMenu ).First() );
            EditDetailsPage edit = PasswordsCategoryTests.Shown<EditDetailsPage>();
            TextBox name = TestScreen.Find<TextBox>( edit ).Single();
            // The tap lands 10 pixels in from the box's right edge, so the typed 2 follows the
            // existing name: Bank becomes Bank2, both in the list and in the stored copy.
            TestScreen.Tap( name.PointToScreen( new Point( name.Width - 10, name.Height / 2 ) ) );
            PasswordsCategoryTests.Type( "2" );
            PasswordsCategoryTests.Press( edit, 0 );
            page = PasswordsCategoryTests.Shown<PasswordsPage>();
            Assert.Equal( new[] { "Bank2" }, PasswordsTests.Titles( page.TabView.AllListView ) );
            Assert.Equal( "Bank2", Context.Create( "master" ).Passwords.Single().Name );
        }

        [Fact]
        public void ADigitsOnlyFieldTakesTheDigitsTypedAndEnterWritesThem()
        {
            PasswordsTests.LoggedIn();
            Password bank = Stored( "Bank", "Card Number", "1" );
            EditField<StringPickerPage>( Edit( bank ), "Card Number" );
            // The letter is dropped and the newline ends the entry: "4a2\n" leaves 42, which
            // replaces the old value 1 rather than being added to it.
            PasswordsCategoryTests.Type( "4a2\n" );
            PasswordsCategoryTests.Shown<EditDetailsPage>();
            Assert.Equal( "42", Value( bank, "Card Number" ) );
        }

        [Fact]
        public void TheTimeEditorWritesThePickedTimeOnOkAndKeepsTheOldOneOnCancel()
        {
            PasswordsTests.LoggedIn();
            Password bank = Stored( "Bank", "Time", "10:30" );
            EditDetailsPage edit = Edit( bank );
            // Button 2 runs first, then button 0. Each pass moves the hours one row down by
            // tapping one ItemHeight below the picker's centre, taking 10 to 11. Leaving with
            // button 2 keeps 10:30, and leaving with button 0 writes 11:30.
            foreach ( int button in new[] { 2, 0 } )
            {
                TimePicker editor = EditField<TimePicker>( edit, "Time" );
                Picker hours = TestScreen.Find<Picker>( editor ).First();
                Point next = TestScreen.Center( hours );
                TestScreen.Tap( new Point( next.X, next.Y + hours.ItemHeight ) );
                PasswordsCategoryTests.Press( editor, button );
                // Each pass reopens the editor from the edit page that Shown returns.
                edit = PasswordsCategoryTests.Shown<EditDetailsPage>();
                Assert.Equal( button == 0 ? "11:30" : "10:30", Value( bank, "Time" ) );
            }
        }

        [Fact]
        public void TheMonthYearEditorTakesTodayForAnEmptyField()
        {
            PasswordsTests.LoggedIn();
            Password visa = new Password() { Name = "Visa" };
            // Bank Cards gives the password an Expiry Date field with no value. Accepting the
            // editor untouched must write the current month and year in ValueUtil's format.
            visa.Categories = new[] { Context.Current.Categories.Single( c => c.Name == "Bank Cards" ) };
            visa.Save();
            PasswordsCategoryTests.Press( EditField<DatePickerPage>( Edit( visa ), "Expiry Date" ), 0 );
            PasswordsCategoryTests.Shown<EditDetailsPage>();
            Assert.Equal( ValueUtil.MonthYearToString( DateTime.Now ), Value( visa, "Expiry Date" ) );
        }

        [Fact]
        public void APasswordWithoutCategoriesShowsNoCategoriesAfterARestart()
        {
            PasswordsTests.LoggedIn();
            Stored( "Bank", "User Name", "me" );
            // The details page shows a copy loaded by a new context, so the only name it lists
            // must be its one field, User Name, with nothing for categories.
            DetailsPage details = new DetailsPage() { Password = Context.Create( "master" ).Passwords.Single() };
            ( (Page)Screen.Current.View ).NavigateTo( details, PageTransitions.PasswordsDetailsFlip );
            Assert.Equal( new[] { "User Name" }, TestScreen.Find<NameValueItem>( PasswordsCategoryTests.Shown<DetailsPage>() ).Select( i => i.Name ) );
        }

        [Fact]
        public void AFieldAddedFarDownTheListIsBroughtWhollyIntoView()
        {
            PasswordsPage page = PasswordsTests.LoggedIn();
            Password mail = new Password() { Name = "Mail" };
            // The unsaved password takes every category. Press 1 opens the label picker, Date is
            // chosen there, and its editor is left with button 2.
            mail.Categories = Context.Current.Categories.ToArray();
            page.NavigateTo( new EditDetailsPage() { Password = mail }, PageTransitions.DetailsEditFlip );
            PasswordsCategoryTests.Press( PasswordsCategoryTests.Shown<EditDetailsPage>(), 1 );
            LabelPickerPage picker = PasswordsCategoryTests.Shown<LabelPickerPage>();
            PasswordsCategoryTests.Tap( TestScreen.Find<IndexItem>( picker ).First( i => i.Name == "Date" ) );
            PasswordsCategoryTests.Press( PasswordsCategoryTests.Shown<DatePickerPage>(), 2 );
            EditDetailsPage edit = PasswordsCategoryTests.Shown<EditDetailsPage>();
            ListView list = TestScreen.Find<ListView>( edit ).Single();
            Item date = PasswordsCategoryTests.Row<TitleDetailsImageItem>( edit, i => i.Title == "Date" );
            // The Date row's bottom edge plus its margin must fall between one row height and the
            // list's height, so the whole row lies inside the list.
            Assert.InRange( date.Bounds.Bottom + date.Margin.Height, date.Height, list.Height );
        }

        [Fact]
        public void TheRecycleButtonClearsTheFieldAfterItsQuestion()
        {
            PasswordsTests.LoggedIn();
            Password bank = Stored( "Bank", "User Name", "me" );
            EditDetailsPage edit = Edit( bank );
            // Button 1 of the string editor clears the field once its question is answered. The
            // edit page is then saved, and the stored copy must have no User Name item.
            PasswordsCategoryTests.Press( EditField<StringPickerPage>( edit, "User Name" ), 1 );
            PasswordsCategoryTests.Answer( () => Screen.Current.View is EditDetailsPage );
            PasswordsCategoryTests.Press( PasswordsCategoryTests.Shown<EditDetailsPage>(), 0 );
            PasswordsCategoryTests.Shown<PasswordsPage>();
            Assert.DoesNotContain( "User Name", Context.Create( "master" ).Passwords.Single().Items.Select( i => i.Name ) );
        }

        [Fact]
        public void TheMeterFollowsThePasswordTypedAndAGeneratedOneShowsInItsBox()
        {
            PasswordsTests.LoggedIn();
            Password bank = Stored( "Bank", "Password", "abc" );
            PasswordPicker picker = EditField<PasswordPicker>( Edit( bank ), "Password" );
            Slider meter = TestScreen.Find<Slider>( picker ).Single();
            // The meter is read before and after "D9%x" is typed into the password box, and its
            // value must rise.
            int weak = meter.Value;
            PasswordsCategoryTests.Tap( TestScreen.Find<TextBox>( picker ).First() );
            PasswordsCategoryTests.Type( "D9%x" );
            Assert.True( meter.Value > weak );
            // The button showing a StringShape opens the LengthPicker. Picking 9 returns to the
            // password editor with a 9-character password in its box.
            PasswordsCategoryTests.Tap( TestScreen.Find<Button>( picker ).Single( b => b.Content is Bridezo.Shapes.StringShape ) );
            PasswordsCategoryTests.Tap( PasswordsCategoryTests.Row<TextItem>( PasswordsCategoryTests.Shown<LengthPicker>(), i => i.Text == "9" ) );
            picker = PasswordsCategoryTests.Shown<PasswordPicker>();
            Assert.Equal( 9, TestScreen.Find<TextBox>( picker ).First().Text.Length );
        }

        [Fact]
        public void TheFavoriteCheckBoxIsSavedAndListsThePasswordInFavorites()
        {
            PasswordsTests.LoggedIn();
            EditDetailsPage edit = Edit( Stored( "Bank", "User Name", "me" ) );
            // Tapping the page's one CheckBox must, once saved, list Bank on the favourites tab
            // and store IsFavorite.
            PasswordsCategoryTests.Tap( TestScreen.Find<CheckBox>( edit ).Single() );
            PasswordsCategoryTests.Press( edit, 0 );
            PasswordsPage page = PasswordsCategoryTests.Shown<PasswordsPage>();
            Assert.Equal( new[] { "Bank" }, PasswordsTests.Titles( page.TabView.FavesListView ) );
            Assert.True( Context.Create( "master" ).Passwords.Single().IsFavorite );
        }

        [Fact]
        public void ACancelledEditBringsBackTheOldNameAndValues()
        {
            PasswordsTests.LoggedIn();
            Password bank = Stored( "Bank", "User Name", "me" );
            EditDetailsPage edit = Edit( bank );
            PasswordsCategoryTests.Tap( TestScreen.Find<TextBox>( edit ).Single() );
            PasswordsCategoryTests.Type( "2" );
            StringPickerPage editor = EditField<StringPickerPage>( edit, "User Name" );
            PasswordsCategoryTests.Type( "you" );
            PasswordsCategoryTests.Press( editor, 0 );
            // The name gets a 2 and the field's editor accepts "you", then button 2 leaves the
            // edit page. Both changes must be undone on the password object, including the value
            // its own editor had accepted.
            PasswordsCategoryTests.Press( PasswordsCategoryTests.Shown<EditDetailsPage>(), 2 );
            PasswordsCategoryTests.Shown<PasswordsPage>();
            Assert.Equal( "Bank", bank.Name );
            Assert.Equal( "me", Value( bank, "User Name" ) );
        }

        [Fact]
        public void APasswordDeletedFromItsEditPageLeavesTheListsAlsoAfterTheFilterResetsThem()
        {
            PasswordsTests.LoggedIn();
            Password bank = Stored( "Bank", "User Name", "me" );
            Stored( "Mail", "User Name", "me" );
            EditDetailsPage edit = Edit( bank );
            PasswordsCategoryTests.Menu( edit, "Delete password" );
            // Delete password asks first. The answer counts as done once the password's state is
            // Deleted, and button 2 then leaves the edit page.
            PasswordsCategoryTests.Answer( () => bank.EntityState == EntityState.Deleted );
            PasswordsCategoryTests.Press( edit, 2 );
            PasswordsPage page = PasswordsCategoryTests.Shown<PasswordsPage>();
            // The filter command is raised twice before the list is updated and checked. Mail
            // alone must be listed and stored.
            page.RaiseCommand( new CommandEventArgs( PasswordCommands.FilterPasswords ) );
            page.RaiseCommand( new CommandEventArgs( PasswordCommands.FilterPasswords ) );
            Screen.Current.Update();
            Assert.Equal( new[] { "Mail" }, PasswordsTests.Titles( page.TabView.AllListView ) );
            Assert.Equal( "Mail", Context.Create( "master" ).Passwords.Single().Name );
        }

        [Fact]
        public void LeavingTheProgramWithAnEditorOpenCommitsItsValue()
        {
            // Windows Forms needs its UI thread in the STA, so the program runs on its own thread.
            // Every step after the start goes through form.Invoke so it runs on that thread, while
            // the test thread waits with SpinUntil for each page, for up to 20 seconds.
            var ui = new Thread( () => SMApplication.Run<LoginPage>( "Passwords" ) );
            ui.SetApartmentState( ApartmentState.STA );
            ui.Start();
            Assert.True( SpinWait.SpinUntil( () => Application.OpenForms.Count > 0 && Screen.Current.View is LoginPage, 20000 ) );
            Form form = Application.OpenForms[ 0 ];
            Password bank = null;
            form.Invoke( (MethodInvoker)delegate
            {
                LoginPage login = (LoginPage)Screen.Current.View;
                login.Password = "master";
                login.RaiseCommand( new CommandEventArgs( LoginPage.OkCommand ) );
            } );
            Assert.True( SpinWait.SpinUntil( () => Screen.Current.View is PasswordsPage, 20000 ) );
            form.Invoke( (MethodInvoker)delegate
            {
                // Invoke blocks until the delegate has run, so bank is already set when the test
                // reads it after Join.
                bank = Stored( "Bank", "User Name", "me" );
                ( (Page)Screen.Current.View ).NavigateTo( new EditDetailsPage() { Password = bank }, PageTransitions.DetailsEditFlip );
                Screen.Current.Update();
                PasswordsCategoryTests.Tap( PasswordsCategoryTests.Row<TitleDetailsImageItem>( (Page)Screen.Current.View, i => i.Title == "User Name" ) );
            } );
            Assert.True( SpinWait.SpinUntil( () => Screen.Current.View is StringPickerPage, 20000 ) );
            form.Invoke( (MethodInvoker)delegate
            {
                PasswordsCategoryTests.Type( "you" );
                // The form is closed while the string editor still holds the unconfirmed "you".
                // The thread must end within 10 seconds, and the field must then read "you".
                form.Close();
            } );
            Assert.True( ui.Join( 10000 ) );
            Assert.Equal( "you", Value( bank, "User Name" ) );
        }

        [Fact]
        public void ANewPasswordSavedFromItsEditPageShowsInTheList()
        {
            PasswordsPage page = PasswordsTests.LoggedIn();
            page.RaiseCommand( new CommandEventArgs( PasswordCommands.NewPassword ) );
            // NewPassword is checked without pumping, so the edit page must be current as soon as
            // RaiseCommand returns. SavePassword, in contrast, needs a pump before the list page
            // comes back.
            EditDetailsPage edit = Assert.IsType<EditDetailsPage>( Screen.Current.View );
            edit.Password.Name = "Bank";
            edit.RaiseCommand( new CommandEventArgs( PasswordCommands.SavePassword ) );
            Assert.True( PasswordsTests.Pump( () => Screen.Current.View is PasswordsPage ) );
            Assert.Equal( "Bank", Context.Create( "master" ).Passwords.Single().Name );
        }

        [Fact]
        public void TheEditBufferUndoesToTheLastSavedValue()
        {
            PasswordsTests.LoggedIn();
            Password password = new Password() { Name = "Mail" };
            PasswordItem item = new PasswordItem( password, Context.Current.Labels.First( l => l.Name == "User Name" ) );
            password.AddItem( item );
            item.Value = "me";
            // Save on the item fixes "me" as the value Undo returns to; "you" is set afterwards
            // and then undone.
            item.Save();
            item.Value = "you";
            item.Undo();
            Assert.Equal( "me", item.Value );
        }

        [Fact]
        public void StrengthGrowsWithTheKindsOfCharactersAndGeneratedPasswordsKeepTheirLengthAndSet()
        {
            // A mix of upper and lower case, digits and symbols must score above eight lower-case
            // letters of the same length. A numeric password asked for at length 12 must be
            // exactly 12 digits.
            Assert.True( PasswordUtility.GetStrength( "Ab1%xY9&" ) > PasswordUtility.GetStrength( "abcdefgh" ) );
            string numeric = PasswordUtility.GeneratePassword( PasswordType.Numeric, 12 );
            Assert.Equal( 12, numeric.Length );
            Assert.True( numeric.All( char.IsDigit ) );
            // Each character of a set is drawn once in its share: zero a tenth of the digits, z
            // among the letters and digits, lower case 26 of the 76 complex characters.
            Assert.InRange( PasswordUtility.GeneratePassword( PasswordType.Numeric, 10000 ).Count( c => c == '0' ), 800, 1200 );
            // Above, 10000 digits expect about 1000 zeros, so the range 800 to 1200 allows 200
            // either way. Here z must appear at least once among 2000 letters and digits.
            Assert.Contains( 'z', PasswordUtility.GeneratePassword( PasswordType.Alphanumeric, 2000 ) );
            // 10000 × 26 / 76 is about 3421 lower-case characters, which lies inside the range
            // 3000 to 3850.
            Assert.InRange( PasswordUtility.GeneratePassword( PasswordType.Complex, 10000 ).Count( char.IsLower ), 3000, 3850 );
        }
    }
}
