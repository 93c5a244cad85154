/*
 * Helpers that act on Screen.Current the way the host window does: they show a page and lay it
 * out, tap at screen points and find controls by type through the visible tree. The assembly
 * attribute turns off parallel tests, because every test drives the same screen and its static
 * state.
 */
using System.Drawing;
using System.Linq;
using Bridezo.Controls;
using Bridezo.Core;
using Bridezo.Shapes;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace Bridezo.Tests
{
    /// <summary>
    /// Drives the one screen as the host window does: shows a page, lays it out, and taps.
    /// </summary>
    static class TestScreen
    {
        public static T Show<T>( T page ) where T : Window
        {
            Screen.Current.Show( page );
            Screen.Current.Update();
            return page;
        }

        public static void Tap( Point point )
        {
            Screen.Current.TouchDown( point );
            Screen.Current.TouchUp( point );
            Screen.Current.Update();
        }

        public static Point Center( Control control )
        {
            // Integer halving, so a control 101 wide is tapped at x 50 of its own area.
            return control.PointToScreen( new Point( control.Width / 2, control.Height / 2 ) );
        }

        public static T[] Find<T>( Control root ) where T : Control
        {
            CompositeControlBase composite = root as CompositeControlBase;
            var children = composite == null ? new Control[ 0 ] : composite.VisibleControls.ToArray();
            // Searches depth first over visible controls only. The matching children of one level
            // come before the matches found deeper, and a control that is not composite adds
            // nothing.
            return children.OfType<T>().Concat( children.SelectMany( c => Find<T>( c ) ) ).ToArray();
        }

        public static ContentButton Key( Control root, string label )
        {
            // Single throws unless exactly one button's text matches; the cast assumes that every
            // button found shows a StringShape.
            return Find<ContentButton>( root ).Single( b => ( (StringShape)b.Content ).Text == label );
        }
    }
}
