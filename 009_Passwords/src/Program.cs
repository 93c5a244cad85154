/*
 * Starts the program by turning on debugger monitoring and running the Bridezo app with
 * LoginPage as its first page.
 */
using System;
using System.Windows.Forms;
using Bridezo.WinControls;
using Bridezo.Controls;
using Bridezo.Shapes;
using Bridezo.Debug;
using Passwords.Pages;

namespace Passwords
{
  static class Program
  {
    [MTAThread]
    static void Main()
    {
      DebuggerWindow.Monitor = true;
      SMApplication.Run<LoginPage>("Passwords");
    }
  }
}
