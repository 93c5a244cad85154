/*
 * Exercises controls on a shown test page by feeding touches, key presses and clock time through
 * Screen.Current. Animated results are checked only after Wait has slept and called Update, so the
 * elapsed time is applied first. The clipboard tip is one shared Instance, so the tests that show
 * it hide it again in finally.
 */
using System;
using System.Drawing;
using System.Threading;
using KeyPressEventArgs = System.Windows.Forms.KeyPressEventArgs;
using Bridezo.Animations;
using Bridezo.Controls;
using Bridezo.Controls.Panoramic;
using Bridezo.Core;
using Bridezo.Shapes;
using Xunit;
using Screen = Bridezo.Core.Screen;

namespace Bridezo.Tests
{
    public class ControlTests
    {
        /// <summary>
        /// The Update after the sleep lets animations move on by the real time that passed.
        /// </summary>
        private static void Wait( int milliseconds )
        {
            Thread.Sleep( milliseconds );
            Screen.Current.Update();
        }

        /// <summary>
        /// Subclasses the bar only to read its Gripper bounds.
        /// </summary>
        private class ScrollBarProbe : VScrollBar
        {
            public Rectangle Grip { get { return Gripper.Bounds; } }
        }

        [Fact]
        public void ScrollBarGripAndTapFollowTheRange()
        {
            var page = new Page();
            var bar = new ScrollBarProbe { Margin = new Margin( 0, 0, null, null ), Size = new Size( 30, 300 ), LargeChange = 10, Value = 50 };
            page.Controls.Add( bar );
            TestScreen.Show( page );
            // The width is 12 even though 30 was asked for. For Value 50 the grip sits at y 151
            // and is 31 high.
            Assert.Equal( 12, bar.Width );
            Assert.Equal( new Rectangle( 0, 151, 12, 31 ), bar.Grip );

            // A tap below the grip moves Value to 83, not 50 + LargeChange. A tap near the bottom
            // end gives 90.
            TestScreen.Tap( new Point( 5, 251 ) );
            Assert.Equal( 83, bar.Value );
            TestScreen.Tap( new Point( 5, 299 ) );
            Assert.Equal( 90, bar.Value );
        }

        private static Hub ShowHub()
        {
            var page = new Page();
            var hub = new Hub { Margin = Margin.Zero, Title = "hub" };
            for ( int i = 0; i < 3; i++ )
                hub.Sections.Add( new HubSection() );
            page.Controls.Add( hub );
            TestScreen.Show( page );
            return hub;
        }

        /// <summary>
        /// Presses at from, moves in 40-pixel steps 10 ms apart, holds for pause, then releases at
        /// to. Drag(400, 200, 10) moves through 360, 320, 280, 240 and 200. When the distance is
        /// not a multiple of 40, the last move stops short, but the release is still at to.
        /// </summary>
        private static void Drag( int from, int to, int pause )
        {
            Screen.Current.TouchDown( new Point( from, 300 ) );
            int step = from < to ? 40 : -40;
            for ( int x = from + step; step > 0 ? x <= to : x >= to; x += step )
            {
                Thread.Sleep( 10 );
                Screen.Current.TouchMove( new Point( x, 305 ) );
            }
            Thread.Sleep( pause );
            Screen.Current.TouchUp( new Point( to, 305 ) );
        }

        [Fact]
        public void HubFlicksToTheNextSectionAndSnapsBackFromAShortPan()
        {
            var hub = ShowHub();
            // Three sections 432 apart give 2 × 432 = 864 as the furthest offset.
            Assert.Equal( 864, hub.MaxXOffset );

            // A 120-pixel drag held 300 ms before release snaps back to section 0 and offset 0.
            Drag( 400, 280, 300 );
            Assert.Equal( 0, hub.CurrentSectionIndex );
            Wait( 400 );
            Assert.Equal( 0, hub.Offset );

            // A quick 200-pixel drag left moves on one section, to offset −432.
            Drag( 400, 200, 10 );
            Wait( 400 );
            Assert.Equal( -432, hub.Offset );
            Assert.Equal( 1, hub.CurrentSectionIndex );

            Drag( 200, 400, 10 );
            Wait( 400 );
            Assert.Equal( 0, hub.Offset );
        }

        [Fact]
        public void HubWrapsFromTheLastSectionToTheFirst()
        {
            var hub = ShowHub();
            // Starting from the last section, a drag left wraps round to the first one, offset 0.
            hub.Offset = -hub.MaxXOffset;
            Screen.Current.Update();
            Drag( 400, 200, 10 );
            Wait( 600 );
            Assert.Equal( 0, hub.Offset );
            Assert.Equal( 0, hub.CurrentSectionIndex );
        }

        [Fact]
        public void HubWithoutSectionsTakesNoPan()
        {
            var page = new Page();
            var hub = new Hub { Margin = Margin.Zero };
            page.Controls.Add( hub );
            TestScreen.Show( page );
            // With no sections the drag moves nothing, and the offset stays 0.
            Drag( 400, 280, 300 );
            Assert.Equal( 0, hub.Offset );
        }

        [Fact]
        public void ListBoxAnimatorOpensAndClosesTheGap()
        {
            var list = new ListBoxBase { Margin = Margin.Zero };
            var page = new Page();
            page.Controls.Add( list );
            var first = new ItemBase { Height = 50 };
            var second = new ItemBase { Height = 50 };
            list.Items.Add( first );
            TestScreen.Show( page );
            var animator = new ListBoxAnimator( list );

            // Right after the insert, the new item sits its own height, −50, away from its slot,
            // and the first item has not moved. After 700 ms it is in place and fully opaque, and
            // it has pushed the first item down to 50.
            animator.InsertAnimated( 0, second );
            Screen.Current.Update();
            Assert.Equal( -50, second.AnimatedOffset );
            Assert.Equal( 0, first.Y );
            Wait( 700 );
            Assert.Equal( 0, second.AnimatedOffset );
            Assert.Equal( 255, second.Opacity );
            Assert.Equal( 50, first.Y );

            // Removing the same item again right away returns false.
            Assert.True( animator.RemoveAnimated( second ) );
            Assert.False( animator.RemoveAnimated( second ) );
            Wait( 700 );
            // Once the removal has run, only the first item remains, back at 0.
            Assert.Equal( new[] { first }, list.Items );
            Assert.Equal( 0, first.Y );
        }

        [Fact]
        public void TextboxTypesSelectsAndUsesTheClipboard()
        {
            var page = new Page();
            var box = new MultilineTextbox { Margin = new Margin( 0, 0, 0, null ), Height = 200 };
            page.Controls.Add( box );
            TestScreen.Show( page );
            // The tap focuses the box so that the key presses reach it.
            TestScreen.Tap( new Point( 20, 20 ) );
            // \r adds a line break stored as \n, and \b erases the d, which leaves "ab\nc".
            foreach ( char c in "ab\rcd\b" )
                Screen.Current.KeyPress( new KeyPressEventArgs( c ) );
            Assert.Equal( "ab\nc", box.Text );
            // With AcceptReturn off, \r is ignored and only d is typed.
            box.AcceptReturn = false;
            foreach ( char c in "\rd" )
                Screen.Current.KeyPress( new KeyPressEventArgs( c ) );
            Assert.Equal( "ab\ncd", box.Text );
            // Offset 4 lies between c and d of "ab\ncd", so X lands there, and the text still has
            // 2 lines.
            box.Select( 4, 0 );
            Screen.Current.KeyPress( new KeyPressEventArgs( 'X' ) );
            Assert.Equal( "ab\ncXd", box.Text );
            Assert.Equal( 2, box.LineCount );

            // Cut takes "b\n" at offsets 1 and 2, leaving "acXd". Pasting it at the end gives
            // "acXdb\n" and leaves the caret after it, at 4 + 2 = 6.
            box.Select( 1, 2 );
            box.Cut();
            Assert.Equal( "acXd", box.Text );
            box.Select( 4, 0 );
            box.Paste();
            Assert.Equal( "acXdb\n", box.Text );
            Assert.Equal( 6, box.SelectionStart );
        }

        [Fact]
        public void DraggingOverAFocusedTextboxSelectsAndOffersTheClipboardTip()
        {
            var page = new Page();
            var box = new MultilineTextbox { Margin = new Margin( 0, 300, 0, null ), Height = 100, Text = "hello world, a long line" };
            page.Controls.Add( box );
            TestScreen.Show( page );
            var tip = Bridezo.Controls.Textboxes.CutCopyPasteToolTip.Instance;
            try
            {
                // The tap focuses the box with the caret at 0. The drag from the same point, 142
                // pixels to the right, then selects from 0 and shows the tip anchored to this box.
                TestScreen.Tap( new Point( 8, 320 ) );
                Assert.Equal( 0, box.SelectionStart );
                Screen.Current.TouchDown( new Point( 8, 320 ) );
                Screen.Current.TouchMove( new Point( 100, 320 ) );
                Screen.Current.TouchMove( new Point( 150, 320 ) );
                Thread.Sleep( 20 );
                Screen.Current.TouchUp( new Point( 150, 320 ) );
                Assert.Equal( 0, box.SelectionStart );
                Assert.True( box.SelectionLength > 3 );
                Assert.True( tip.IsShown );
                Assert.Same( box, tip.AnchorControl );
            }
            finally
            {
                tip.Hide( Bridezo.UI.TransitionMask.None );
            }
        }

        [Fact]
        public void HoldingATouchOnATextboxOffersTheClipboardTipInsteadOfATap()
        {
            var page = new Page();
            var box = new MultilineTextbox { Margin = new Margin( 0, 300, 0, null ), Height = 100 };
            int taps = 0;
            box.Tap += delegate { taps++; };
            page.Controls.Add( box );
            TestScreen.Show( page );
            var tip = Bridezo.Controls.Textboxes.CutCopyPasteToolTip.Instance;
            try
            {
                // Holding still for 900 ms shows the tip, and the release afterwards raises no Tap
                // event.
                Screen.Current.TouchDown( new Point( 20, 320 ) );
                Wait( 900 );
                Assert.True( tip.IsShown );
                Screen.Current.TouchUp( new Point( 20, 320 ) );
                Assert.Equal( 0, taps );
            }
            finally
            {
                tip.Hide( Bridezo.UI.TransitionMask.None );
            }
        }

        /// <summary>
        /// Counts each OnCollectionChanged call in place of the base behaviour.
        /// </summary>
        private class PartsProbe : Bridezo.Controls.Navigation.PickerCollection
        {
            public int Changes;
            public PartsProbe() : base( new Bridezo.Controls.Navigation.PickerBase() ) { }
            protected override void OnCollectionChanged() { Changes++; }
        }

        [Fact]
        public void PickerPartsTellOfAReplacedPart()
        {
            // Adding in the initializer is one change, and replacing the part at index 0 is the
            // second.
            var parts = new PartsProbe { new Label() };
            parts[ 0 ] = new Label();
            Assert.Equal( 2, parts.Changes );
        }

        [Fact]
        public void GridCellAlphaStaysInRange()
        {
            // Setting 256 throws ArgumentOutOfRangeException, and the earlier Alpha of 0 is kept.
            var cell = new GridCell( 0, 0, 1, 1 ) { Alpha = 0 };
            Assert.Throws<ArgumentOutOfRangeException>( () => cell.Alpha = 256 );
            Assert.Equal( 0, cell.Alpha );
        }
    }
}
