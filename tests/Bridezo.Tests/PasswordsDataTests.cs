/*
 * Rebuilds the password manager's database for each test and checks its stored data below the
 * pages: the master password check and change in DalContext, and the saving of passwords,
 * categories and fields through Context. PasswordsDatabase.Create is also called by the other
 * password test classes. It closes the current context, deletes Passwords.sdf from the folder of
 * the assembly holding DalContext, and runs sqlite3 there to read Passwords.sql into a new file.
 * Every test reads its results back through a new Context.Create or a DalContext call, rather than
 * from the objects it changed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Passwords.Biz;
using Passwords.DAL;
using Xunit;

namespace Bridezo.Tests
{
    /// <summary>
    /// Makes Passwords.sdf beside Passwords.exe afresh from the shipped script, as the build does
    /// (master password "master").
    /// </summary>
    static class PasswordsDatabase
    {
        public static void Create()
        {
            Context.CloseCurrent();
            // CodeBase is a URI, and LocalPath turns it into a file path. The current context is
            // closed before the old file is deleted, and WaitForExit holds the caller until
            // sqlite3 has finished with the script.
            string dir = Path.GetDirectoryName( new Uri( typeof( DalContext ).Assembly.CodeBase ).LocalPath );
            File.Delete( Path.Combine( dir, "Passwords.sdf" ) );
            Process.Start( new ProcessStartInfo( "sqlite3", "Passwords.sdf \".read Passwords.sql\"" ) { WorkingDirectory = dir, UseShellExecute = false } ).WaitForExit();
        }
    }

    /// <summary>
    /// The password manager's stored data through its DalContext and Context, over the SQL Server
    /// Compact stand-in. Each test leaves the shipped database behind.
    /// </summary>
    public class PasswordsDataTests : IDisposable
    {
        public PasswordsDataTests()
        {
            PasswordsDatabase.Create();
        }

        public void Dispose()
        {
            PasswordsDatabase.Create();
        }

        [Fact]
        public void OnlyTheMasterPasswordOpensTheDatabase()
        {
            Assert.False( DalContext.CheckPassword( "wrong" ) );
            Assert.True( DalContext.CheckPassword( "master" ) );
        }

        [Fact]
        public void ANewPasswordTakesTheNewKeyAndItsCategoriesAreStoredUnderIt()
        {
            Context context = Context.Create( "master" );
            Password password = new Password() { Name = "Mail" };
            password.Categories = new[] { context.Categories.First( c => c.Name == "E-Mail" ) };
            password.Save();

            Password stored = Context.Create( "master" ).Passwords.Single();
            // Save gives the new password its key. The copy read by a new context must carry the
            // same Id and the E-Mail category.
            Assert.Equal( password.Id, stored.Id );
            Assert.Equal( "E-Mail", stored.Categories.Single().Name );
        }

        [Fact]
        public void NamesKeepTheirOrderWhateverTheirCaseAfterARestart()
        {
            Context context = Context.Create( "master" );
            new Password() { Name = "Zeta" }.Save();
            new Password() { Name = "alpha mail" }.Save();
            // Zeta is saved before "alpha mail". The order the live context lists them in must
            // match the order a new context reads, whatever their case.
            Assert.Equal( context.Passwords.Select( p => p.Name ), Context.Create( "master" ).Passwords.Select( p => p.Name ) );
        }

        [Fact]
        public void AChangedPasswordOpensTheDatabaseAndTheOldOneNoLonger()
        {
            Assert.False( DalContext.ChangePassword( "wrong", "new" ) );
            Assert.True( DalContext.ChangePassword( "master", "new" ) );
            Assert.False( DalContext.CheckPassword( "master" ) );
            Assert.NotEmpty( Context.Create( "new" ).Labels );
            // A password holding quotes, spaces and a semicolon must work as the next new password
            // and must then open the database.
            Assert.True( DalContext.ChangePassword( "new", "say \"hi\"; now" ) );
            Assert.True( DalContext.CheckPassword( "say \"hi\"; now" ) );
        }

        [Fact]
        public void OnlyAChangedValueMakesThePasswordSaved()
        {
            // This Create makes a current context for the first Save. The second Create then loads
            // the stored password into the context whose PasswordSaved events are counted.
            Context.Create( "master" );
            new Password() { Name = "Mail" }.Save();
            Context context = Context.Create( "master" );
            Password password = context.Passwords.Single();
            int saved = 0;
            context.PasswordSaved += delegate { saved++; };

            password.Save();
            // Saving with nothing changed raises no event. A new item whose value has been set is
            // Modified, so the next Save raises exactly one event, and a new context reads the
            // value.
            Assert.Equal( 0, saved );

            PasswordItem item = new PasswordItem( password, context.Labels.First( l => l.Name == "User Name" ) );
            password.AddItem( item );
            item.Value = "me";
            Assert.Equal( EntityState.Modified, item.EntityState );
            password.Save();
            Assert.Equal( 1, saved );
            Assert.Equal( "me", Context.Create( "master" ).Passwords.Single().Items.First().Value );
        }
    }
}
