/*
 * Exercises the UI core: layout by margins and invalidation, property animation, the pressed-state
 * animation of a calculator key, touch gesture recognition and word wrapping. Probe is a control
 * that logs each layout and gesture callback as text, so a test can compare the sequence of events
 * with the expected one. ShowProbe puts a probe on a full page and clears what its first layout
 * logged. The touch tests feed TouchDown, TouchMove and TouchUp straight to the screen, with
 * sleeps between them, so that tap, pan and flick are told apart by how far and how fast the touch
 * moves.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using Bridezo.Controls;
using Bridezo.Core;
using Bridezo.OpenGL;
using Bridezo.UI;
using Calculator;
using Xunit;

namespace Bridezo.Tests
{
    public class FrameworkTests
    {
        private class Probe : Control
        {
            public readonly List<string> Events = new List<string>();

            public Probe()
            {
                // CanPan is set so that the probe receives the pan callbacks it logs.
                ControlFlags |= ControlFlags.CanPan;
            }

            protected override void OnLayout()
            {
                // Logs whether this layout came from a Text invalidation, which lets the test
                // count the layouts caused by Invalidate.
                Events.Add( CheckFlag( InvalidationFlag.Text ) ? "layout text" : "layout" );
                base.OnLayout();
            }

            protected override void OnTap( TapEventArgs e ) { Events.Add( "tap" ); }
            /// <summary>
            /// Handling BeginPan claims the gesture. Value (100,0) is the start that later pan
            /// values count from, so a 60-px move logs "pan 160".
            /// </summary>
            protected override void OnBeginPan( PanEventArgs e ) { Events.Add( "begin" ); e.Handled = true; e.Value = new Point( 100, 0 ); }
            protected override void OnPan( PanEventArgs e ) { Events.Add( "pan " + e.Value.X ); }
            protected override void OnFlick( TouchEventArgs e ) { Events.Add( "flick" ); }
            protected override void OnEndPan( EventArgs e ) { Events.Add( "end" ); }
        }

        private static Probe ShowProbe()
        {
            var page = new Page();
            var probe = new Probe { Margin = Margin.Zero };
            page.Controls.Add( probe );
            TestScreen.Show( page );
            // Clears the log of the first layout so each test sees only its own events.
            probe.Events.Clear();
            return probe;
        }

        [Fact]
        public void LayoutRunsOncePerInvalidationAndPlacesChildrenByMargin()
        {
            var page = new Page();
            var label = new Label { Margin = new Margin( 16, 16, 16, null ), Height = 56 };
            var centered = new Label { Margin = Margin.Centered, Size = new Size( 100, 50 ) };
            var probe = new Probe { Margin = new Margin( null, null, 10, 10 ), Size = new Size( 40, 30 ) };
            page.Controls.AddRange( label, centered, probe );
            TestScreen.Show( page );

            // The label is 16 in from the left, top and right of the 480-wide page and 56 high, so
            // 480 - 32 = 448 wide.
            Assert.Equal( new Rectangle( 16, 16, 448, 56 ), label.Bounds );
            // The centered label sits at (480-100)/2 = 190 and (800-50)/2 = 375.
            Assert.Equal( new Rectangle( 190, 375, 100, 50 ), centered.Bounds );
            // Right and bottom margins of 10 give 480-10-40 = 430 and 800-10-30 = 760.
            Assert.Equal( new Rectangle( 430, 760, 40, 30 ), probe.Bounds );
            // Showing the page lays the probe out exactly once.
            Assert.Equal( new[] { "layout" }, probe.Events );

            // An Update with nothing invalidated adds no layout. The Text invalidation causes
            // exactly one layout, and the second Update adds none.
            Screen.Current.Update();
            probe.Invalidate( InvalidationFlag.Text );
            Screen.Current.Update();
            Screen.Current.Update();
            Assert.Equal( new[] { "layout", "layout text" }, probe.Events );
        }

        [Fact]
        public void AnimatedPropertyEndsAtItsTarget()
        {
            var control = new Control();
            // The animation runs to 40 over 50 ms; while it runs, the unanimated value already
            // reads the target.
            Control.OpacityProperty.BeginAnimation( control, new IntTransition { To = 40, Duration = 50 } );
            Assert.True( Control.OpacityProperty.IsAnimated( control ) );
            Assert.Equal( 40, Control.OpacityProperty.GetUnanimatedValue( control ) );

            // 80 ms covers the 50 ms duration, so one Update applies the end value and removes the
            // animation.
            Thread.Sleep( 80 );
            Screen.Current.Update();
            Assert.Equal( 40, control.Opacity );
            Assert.False( Control.OpacityProperty.IsAnimated( control ) );
        }

        [Fact]
        public void LeavingAStateTakesItsAnimationBack()
        {
            var page = TestScreen.Show( new CalculatorPage() );
            var key = TestScreen.Key( page, "7" );
            // Holding the key down scales it to 0.91 shortly after the press; releasing it takes
            // the scale back to 1.
            Screen.Current.TouchDown( TestScreen.Center( key ) );
            Thread.Sleep( 30 );
            Screen.Current.Update();
            Assert.Equal( 0.91f, key.Projection.Scale.ScaleX );

            Screen.Current.TouchUp( TestScreen.Center( key ) );
            Thread.Sleep( 300 );
            Screen.Current.Update();
            Assert.Equal( 1f, key.Projection.Scale.ScaleX );
        }

        [Fact]
        public void ATouchThatStaysIsATap()
        {
            var probe = ShowProbe();
            Screen.Current.TouchDown( new Point( 200, 200 ) );
            // A move of 10 by 5 px stays small enough to count as a tap, not a pan.
            Screen.Current.TouchMove( new Point( 210, 205 ) );
            Screen.Current.TouchUp( new Point( 210, 205 ) );
            Assert.Equal( new[] { "tap" }, probe.Events );
        }

        [Fact]
        public void ATouchThatMovesAndStopsIsAPan()
        {
            var probe = ShowProbe();
            Screen.Current.TouchDown( new Point( 200, 200 ) );
            // Moves of 40 px and then 20 px start a pan. The 300 ms pause stops the movement
            // before the release, so it ends with no flick.
            Screen.Current.TouchMove( new Point( 240, 200 ) );
            Screen.Current.TouchMove( new Point( 260, 200 ) );
            Thread.Sleep( 300 );
            Screen.Current.TouchUp( new Point( 260, 200 ) );
            Assert.Equal( new[] { "begin", "pan 160", "end" }, probe.Events );
        }

        [Fact]
        public void ATouchStillMovingFastWhenItEndsIsAFlick()
        {
            var probe = ShowProbe();
            Screen.Current.TouchDown( new Point( 300, 200 ) );
            // Moves left 40 px every 10 ms, from 260 down to 140, then releases at 120 while still
            // moving fast.
            for ( int x = 260; x >= 140; x -= 40 )
            {
                Thread.Sleep( 10 );
                Screen.Current.TouchMove( new Point( x, 200 ) );
            }
            Thread.Sleep( 10 );
            Screen.Current.TouchUp( new Point( 120, 200 ) );
            // The flick comes right before end, after the pan events.
            Assert.Equal( "flick", probe.Events[ probe.Events.Count - 2 ] );
            Assert.Equal( "end", probe.Events.Last() );
            Assert.DoesNotContain( "tap", probe.Events );
        }

        [Fact]
        public void WordWrapKeepsEveryCharacter()
        {
            FontSprite font = FontSprite.Regular;
            string text = "The quick brown fox jumps over the lazy dog\nSupercalifragilisticexpialidocious\n";
            // Wraps to 150 px wide; the 1000 px height leaves room for every line.
            IList<string> lines = font.WordWrapLines( text, new Size( 150, 1000 ), 0 );

            // Joining the lines gives back the text exactly, so spaces and newlines stay inside
            // the lines. The trailing newline yields a final empty line.
            Assert.Equal( text, string.Concat( lines.ToArray() ) );
            Assert.Equal( "", lines.Last() );
            Assert.True( lines.Count > 5 );
            // Each line's width is checked after trimming trailing spaces and newlines; the long
            // single word must be split too, because no line may exceed 150.
            foreach ( string line in lines )
                Assert.True( font.MeasureString( line.TrimEnd( ' ', '\n' ) ).Width <= 150, line );
            // Empty text gives no lines at all.
            Assert.Empty( font.WordWrapLines( "", new Size( 150, 1000 ), 0 ) );
        }
    }
}
