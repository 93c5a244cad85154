using System;
using System.Linq;
using Bridezo.Controls;
using Bridezo.Core;
using Passwords;
using Passwords.Biz;
using Passwords.Pages;
using Passwords.Utils;
using Xunit;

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

        [Fact]
        public void ANewPasswordSavedFromItsEditPageShowsInTheList()
        {
            PasswordsPage page = PasswordsTests.LoggedIn();
            page.RaiseCommand( new CommandEventArgs( PasswordCommands.NewPassword ) );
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
            item.Save();
            item.Value = "you";
            item.Undo();
            Assert.Equal( "me", item.Value );
        }

        [Fact]
        public void StrengthGrowsWithTheKindsOfCharactersAndGeneratedPasswordsKeepTheirLengthAndSet()
        {
            Assert.True( PasswordUtility.GetStrength( "Ab1%xY9&" ) > PasswordUtility.GetStrength( "abcdefgh" ) );
            string numeric = PasswordUtility.GeneratePassword( PasswordType.Numeric, 12 );
            Assert.Equal( 12, numeric.Length );
            Assert.True( numeric.All( char.IsDigit ) );
        }
    }
}
