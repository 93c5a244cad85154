/*
 * The first page: the master password box, with OK (or Enter) to log in, exit, and the debug
 * information in the toolbar's menu. LoginController does the work of each.
 */
using KeyPressEventArgs = System.Windows.Forms.KeyPressEventArgs;
using Bridezo.Controls;
using Bridezo.Images;
using Bridezo.Windows;
using Passwords.Controllers;
using Passwords.Utils;

namespace Passwords.Pages
{
    public class LoginPage : Page
    {
        /// <summary>
        /// These commands are static, so every LoginPage raises the same command objects. Enter in
        /// the box raises OkCommand just as the OK button does.
        /// </summary>
        public static readonly Command OkCommand = new Command();
        public static readonly Command CancelCommand = new Command();

        private readonly TextBox passwordBox;

        public LoginPage()
        {
            Title = "PASSWORDS";
            Style = StylePool.Login;
            Label title = new Label( "PASSWORDS" ) { Font = FontCache.BigBoldFont, Margin = new Margin( 24, 80, 24, null ), Height = 64 };
            Label prompt = new Label( "Master password" ) { Font = FontCache.MediumRegularFont, Margin = new Margin( 24, 220, 24, null ), Height = 40 };
            passwordBox = new TextBox() { Font = FontCache.BigRegularFont, Margin = new Margin( 24, 270, 24, null ), Height = 64 };
            passwordBox.KeyPress += OnKeyPress;
            Controls.Add( title, prompt, passwordBox );

            Toolbar toolbar = new Toolbar();
            toolbar.AddButton( SysImages.Ok, OkCommand );
            toolbar.AddButton( SysImages.Cancel, CancelCommand );
            toolbar.AddMenuItem( "Debug information", PasswordCommands.Debug );
            Toolbar = toolbar;

            // The controller is not kept in a field: the page is handed to it, and nothing here
            // refers to it again.
            new LoginController( this, 0 );
            // Focusing the box is scheduled to run later, not done inside the constructor.
            Schedule( FocusInput );
        }

        /// <summary>
        /// Reads and writes the box's text directly; no copy of it is kept apart from the box.
        /// </summary>
        public string Password
        {
            get { return passwordBox.Text; }
            set { passwordBox.Text = value; }
        }

        public void FocusInput()
        {
            passwordBox.Focus();
        }

        /// <summary>
        /// Only Enter, arriving as '\n', is taken: it is marked handled so the box does not process
        /// it, and it raises OkCommand. Every other key goes on to the box.
        /// </summary>
        private void OnKeyPress( object sender, KeyPressEventArgs e )
        {
            if ( e.KeyChar == '\n' )
            {
                e.Handled = true;
                RaiseCommand( OkCommand );
            }
        }
    }
}
