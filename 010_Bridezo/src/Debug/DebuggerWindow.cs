/*
 * Debug information about the running application: Monitor turns the watching of the frames on
 * and off, and ShowDebugInformation shows what there is to know in a message.
 */
using System;
using System.Text;
using Bridezo.Controls.Forms;
using Bridezo.Core;
using Bridezo.Navigation;

namespace Bridezo.Debug
{
    public static class DebuggerWindow
    {
        public static bool Monitor { get; set; }

        public static void ShowDebugInformation()
        {
            Screen screen = Screen.Current;
            StringBuilder text = new StringBuilder();
            text.AppendFormat( "Page: {0}\n", screen.View != null ? screen.View.GetType().Name : "none" );
            text.AppendFormat( "Pages in the back stack: {0}\n", PageNavigator.Current.Count );
            text.AppendFormat( "Screen: {0} x {1}\n", screen.Width, screen.Height );
            text.AppendFormat( "Memory: {0} KB\n", GC.GetTotalMemory( false ) / 1024 );
            text.AppendFormat( "Runtime: {0}\n", Environment.Version );
            text.AppendFormat( "Monitor: {0}", Monitor ? "on" : "off" );
            MessageDialog.Show( "Debug Information", text.ToString() );
        }
    }
}
