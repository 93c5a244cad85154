/*
 * Runs the calculator in a real window on its own STA thread and clicks its keys through xdotool,
 * so input comes through the X server rather than straight to the page. The steps run in order:
 * wait for the window, read its origin on the UI thread through Form.Invoke, click, poll for the
 * result, then close the screen on the UI thread.
 */
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Bridezo.Controls;
using Bridezo.WinControls;
using Calculator;
using Xunit;
using Label = Bridezo.Controls.Label;
using Screen = Bridezo.Core.Screen;

namespace Bridezo.Tests
{
    /// <summary>
    /// The calculator in its real window, clicked with the X server's mouse (xdotool).
    /// </summary>
    public class CalculatorWindowTests
    {
        /// <summary>
        /// Waits at most 20 seconds for each xdotool call, and its exit code is not checked.
        /// </summary>
        internal static void Run( string command )
        {
            using ( Process process = Process.Start( new ProcessStartInfo( "xdotool", command ) { UseShellExecute = false } ) )
                process.WaitForExit( 20000 );
        }

        [Fact]
        public void KeysClickedInTheWindowShowTheResult()
        {
            var ui = new Thread( () => SMApplication.Run<CalculatorPage>( "Calculator" ) );
            ui.SetApartmentState( ApartmentState.STA );
            ui.Start();
            // Blocks until a window named Calculator exists; the one-second sleep then gives it
            // time to lay out.
            Run( "search --sync --name Calculator" );
            Thread.Sleep( 1000 );
            Form form = Application.OpenForms[ 0 ];
            Point origin = Point.Empty;
            // Page coordinates are offset by this screen origin, read on the UI thread, before
            // each click.
            form.Invoke( (MethodInvoker)delegate { origin = form.Controls[ 0 ].PointToScreen( Point.Empty ); } );
            var page = (CalculatorPage)Screen.Current.View;
            try
            {
                foreach ( string label in new[] { "(", "2", "+", "3", ")", "×", "4", "=" } )
                {
                    Point p = TestScreen.Center( TestScreen.Key( page, label ) );
                    Run( string.Format( "mousemove {0} {1} click 1", origin.X + p.X, origin.Y + p.Y ) );
                    Thread.Sleep( 100 );
                }
                Label result = TestScreen.Find<Label>( page )[ 1 ];
                // Clicks arrive asynchronously, so the loop polls for at most 50 × 100 ms = 5 s.
                for ( int i = 0; i < 50 && result.Text != "20"; i++ )
                    Thread.Sleep( 100 );
                Assert.Equal( "20", result.Text );
            }
            finally
            {
                // Closing the screen on its own thread ends the run, and Join waits for it up to 5
                // s.
                form.Invoke( (MethodInvoker)delegate { Screen.Current.Close(); } );
                ui.Join( 5000 );
            }
        }
    }
}
