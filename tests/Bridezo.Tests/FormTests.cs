/*
 * Checks the dialog, tooltip and toolbar controls by showing them on the test screen and comparing
 * their bounds, placement and state with fixed pixel values. The values assume a screen 480 wide
 * and 800 high. Each test builds its own Page or control and shows it through TestScreen. Wait
 * sleeps and then draws a frame so that opening and closing transitions have run before the
 * results are read.
 */
using System.Drawing;
using System.Threading;
using Bridezo.Controls;
using Bridezo.Controls.Forms;
using Bridezo.Controls.Textboxes;
using Bridezo.Core;
using Bridezo.OpenGL;
using Bridezo.Shapes;
using Bridezo.UI;
using Xunit;

namespace Bridezo.Tests
{
    public class FormTests
    {
        private static void Wait( int milliseconds )
        {
            Thread.Sleep( milliseconds );
            Screen.Current.Update();
        }

        [Fact]
        public void MessageDialogFitsItsTextAndClosesWithTheTappedResult()
        {
            var page = new Page();
            var under = new Label { Margin = Margin.Zero };
            int taps = 0;
            // Counts the taps that reach a full-page label under the dialog, to show that the
            // modal dialog blocks them.
            under.Tap += delegate { taps++; };
            page.Controls.Add( under );
            TestScreen.Show( page );
            var dialog = new MessageDialog( "Title", "Short" );
            DialogResult? closed = null;
            dialog.Closed += ( s, e ) => closed = e.Result;
            dialog.ShowModal();
            // The pause lets the dialog finish its opening transition before its bounds are read.
            Wait( 600 );

            // The expected height is one line of regular text plus 128 and 80 px. The dialog is
            // 448 wide with 16 px on each side of the 480 screen, and it is centered vertically in
            // 800.
            int height = FontSprite.Regular.CharHeight + 128 + 80;
            Assert.Equal( new Rectangle( 16, ( 800 - height ) / 2, 448, height ), dialog.Bounds );
            var ok = TestScreen.Key( dialog, "OK" );
            // Button locations are relative to the dialog: both sit 88 px above its bottom, OK at
            // x 100 and Cancel at 228.
            Assert.Equal( new Point( 100, height - 88 ), ok.Location );
            Assert.Equal( new Point( 228, height - 88 ), TestScreen.Key( dialog, "Cancel" ).Location );

            // While the dialog is modal, a tap outside it must not reach the label.
            TestScreen.Tap( new Point( 5, 5 ) );
            Assert.Equal( 0, taps );
            TestScreen.Tap( TestScreen.Center( ok ) );
            // Closed is raised only after the closing transition, so it is still null right after
            // the tap.
            Assert.Null( closed );
            Wait( 400 );
            Assert.Equal( DialogResult.OK, closed );
            Assert.False( dialog.IsShown );
            // Once the dialog is closed, taps reach the page again.
            TestScreen.Tap( new Point( 5, 5 ) );
            Assert.Equal( 1, taps );
        }

        [Fact]
        public void ToolTipSitsOverItsAnchorAndStaysOnTheScreen()
        {
            var page = new Page();
            var anchor = new Label { Margin = new Margin( 0, 400, null, null ), Size = new Size( 100, 40 ) };
            page.Controls.Add( anchor );
            TestScreen.Show( page );
            var tip = new ToolTip();
            tip.Items.Add( new BubbleButton( "A" ) );
            tip.Items.Add( new BubbleButton( "B" ) );
            var bubble = (Bubble)tip.Items[ 0 ].Parent;
            tip.AnchorControl = anchor;
            try
            {
                tip.CalculatePosition();
                // With room above the anchor at y 400, the tip sits right over it with the arrow
                // at the bottom, and two buttons make it 200 wide.
                Assert.Equal( new Point( 0, 400 - tip.Height ), tip.Location );
                Assert.Equal( 200, tip.Width );
                Assert.Equal( Placement.Bottom, bubble.ArrowPlacement );
                Assert.Equal( -50, bubble.ArrowOffset );

                // At the top of the screen there is no room above the 40-high anchor, so the tip
                // goes below it at y 40 with its arrow on top. Its 200 width is pushed left to x
                // 280 so that it ends at 480, the screen's edge.
                anchor.Margin = new Margin( 390, 0, null, null );
                Screen.Current.Update();
                tip.CalculatePosition();
                Assert.Equal( new Point( 280, 40 ), tip.Location );
                Assert.Equal( Placement.Top, bubble.ArrowPlacement );
                Assert.Equal( 60, bubble.ArrowOffset );
            }
            finally
            {
                // Hide runs in finally so a failed assertion does not leave the tip on the screen.
                tip.Hide( TransitionMask.None );
            }
        }

        [Fact]
        public void ClipboardTipOffersWhatTheBoxAllows()
        {
            // Instance is one shared tooltip, so its items and width follow whichever box was
            // assigned as its anchor last.
            var tip = CutCopyPasteToolTip.Instance;
            var box = new MultilineTextbox();
            tip.AnchorControl = box;
            // An editable box gets three items and a width of 300; a read-only box gets one item
            // and 100, which is 100 per item.
            Assert.Equal( 3, tip.Items.Count );
            Assert.Equal( 300, tip.Width );

            var readOnly = new MultilineTextbox { ReadOnly = true };
            tip.AnchorControl = readOnly;
            Assert.Single( tip.Items );
            Assert.Equal( 100, tip.Width );

            tip.Show( TransitionMask.None );
            tip.Hide( TransitionMask.None );
            // Hiding the tip clears its anchor.
            Assert.Null( tip.AnchorControl );
        }

        [Fact]
        public void ToolbarMenuButtonExpandsAndCollapsesTheMenu()
        {
            var page = new Page();
            var content = new Label { Margin = Margin.Zero };
            page.Controls.Add( content );
            var toolbar = new Toolbar();
            toolbar.MenuItems.Add( new ItemBase { Height = 60 } );
            toolbar.MenuItems.Add( new ItemBase { Height = 60 } );
            page.Toolbar = toolbar;
            TestScreen.Show( page );
            // Collapsed, the toolbar takes the bottom 80 px, and the content gets the 720 above
            // it.
            Assert.Equal( new Rectangle( 0, 720, 480, 80 ), toolbar.Bounds );
            Assert.Equal( 720, content.Height );

            // A tap at the bar's right end expands it, and the pause lets it grow.
            TestScreen.Tap( new Point( 440, 760 ) );
            Assert.True( toolbar.IsExpanded );
            Wait( 300 );
            // The two 60-high items add 120, so 80 + 120 = 200 and the bar starts at y 600. The
            // content keeps its 720 height, so the bar covers it.
            Assert.Equal( new Rectangle( 0, 600, 480, 200 ), toolbar.Bounds );
            Assert.Equal( 720, content.Height );

            // A tap at x 440 inside the expanded bar collapses it back to 80 px.
            TestScreen.Tap( new Point( 440, 640 ) );
            Wait( 300 );
            Assert.False( toolbar.IsExpanded );
            Assert.Equal( new Rectangle( 0, 720, 480, 80 ), toolbar.Bounds );
        }
    }
}
