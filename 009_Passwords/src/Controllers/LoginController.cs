/*
 * Drives the login page. OK hides the keyboard, disables the page, waits until the keyboard is
 * hidden, then checks the password on a thread-pool thread. A correct password creates the context
 * and navigates to the passwords page. A wrong one re-enables the page and offers retry or exit.
 * Cancel asks before closing the screen, and the int model is not read.
 */
namespace Passwords.Controllers
{
    using System;
    using Passwords.Biz;
    using Bridezo.Resources.Shapes;
    using Bridezo.Controls;
    using Bridezo.Controls.Forms;
    using Passwords.Pages;
    using Bridezo;
    using System.Threading;
    using Bridezo.Navigation;

    public class LoginController : Controller<LoginPage, int>
    {
        public LoginController(LoginPage view, int model)
            : base(view, model)
        {

        }

        public override void UpdateView()
        {
            
        }

        /// <summary>
        /// Called from the base constructor, so these handlers exist before the view is attached
        /// and CommandRaised gets hooked.
        /// </summary>
        protected override void RegisterCommands()
        {
            RegisterCommand(LoginPage.OkCommand, (s, e) => { OnOk(); });
            RegisterCommand(LoginPage.CancelCommand, (s, e) => { OnCancel(); });
            RegisterCommand(PasswordCommands.Debug, (s, e) => { OnDebug(); });
        }

        private void OnDebug()
        {
            Bridezo.Debug.DebuggerWindow.Monitor = false;
            Bridezo.Debug.DebuggerWindow.ShowDebugInformation();
        }

        private void OnCancel()
        {
            MessageDialog.Show("Exit application?", "", () => View.Screen.Close(), () => View.FocusInput());
        }

        private void OnOk()
        {
            View.IsKeyboardVisible = false;

            View.Enabled = false;
            // Polls about every 33 ms, calling Progress on the current screen, until
            // KeyboardVisibility reaches 0.
            while (View.KeyboardVisibility != 0)
            {
                Bridezo.Core.Screen.Current.Progress();
                System.Threading.Thread.Sleep(33);
            }

            Bridezo.Debug.DebuggerWindow.Monitor = true;
            // The typed text is handed over as the work item state before the box is cleared, so
            // the check uses the value the user entered.
            ThreadPool.QueueUserWorkItem(new WaitCallback(CheckPasswordThread), View.Password);
            View.Password = string.Empty;
        }

        private void CheckPasswordThread(object o)
        {
            Thread.Sleep(0);
            Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
            Thread.Sleep(0);
            string password = o as string;
            if (Context.CheckPassword(password))
            {
                Context.Create(password);
                Bridezo.Debug.DebuggerWindow.Monitor = true;
                // UI work goes through View.Invoke because this method runs on a pool thread.
                View.Invoke(() =>
                {
                    View.NavigateTo(new PasswordsPage(), PageTransitionMode.FromRight);
                });
            }
            else
            {
                View.Invoke(() =>
                {
                    View.Enabled = true;
                    MessageDialog.Show("Error", "Wrong Password", "Retry", "Exit", OnWrongPasswordOK, OnWrongPasswordCancel);
                });
            }
        }

        private void OnWrongPasswordOK()
        {
            View.Enabled = true;
            View.Password = string.Empty;
            View.FocusInput();
        }

        /// <summary>
        /// Exit path: hides and disposes the page with no transition, then closes the screen.
        /// </summary>
        private void OnWrongPasswordCancel()
        {
            View.Visible = false;
            View.SetTransition(0, Bridezo.UI.TransitionMask.DoNothing, Bridezo.UI.TransitionMask.DoNothing);
            View.Hide();
            View.Dispose();
            Bridezo.Core.Screen.Current.Close();
        }
    }
}
