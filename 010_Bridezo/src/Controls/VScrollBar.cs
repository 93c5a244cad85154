/*
 * A fixed-width vertical scroll bar. Its gripper's size and offset are proportional to LargeChange
 * and the current position within the range. A touch-down jumps the value to the tapped point. The
 * width is pinned to ScrollbarWidth, and the gripper is recomputed on every layout.
 */
using System.Drawing;
using Bridezo.Core;
using Bridezo.Images;
using Bridezo.OpenGL;
using Bridezo.Shapes;
using Bridezo.Windows;

namespace Bridezo.Controls
{
    public class VScrollBar : ScrollBar
    {
        public const int ScrollbarWidth = 12;
        private BackgroundShape gripper;
        private int gripHeight;
        private int gripTop;

        public VScrollBar()
        {
            gripper = new BackgroundShape()
            {
                Style = RenderStyle.Edged,
                Color = Color.White,
                Opacity = 255,
                Texture = SysImages.Gripper
            };
            Shapes.AddLast( gripper );
            // Marks the bar as pannable.
            ControlFlags |= ControlFlags.CanPan;
        }

        protected override Shape Gripper
        {
            get { return gripper; }
        }

        protected override void OnSizeChanged()
        {
            if ( Width != ScrollbarWidth )
            {
                // Any other width is replaced by resizing; invalidation and the base notification
                // happen only once the width matches.
                Size = ScaledSize( ScrollbarWidth, Height );
            }
            else
            {
                Invalidate( InvalidationFlag.Appearance );
                base.OnSizeChanged();
            }
        }

        protected override void OnLayout()
        {
            CalculateGripDim();
            base.OnLayout();
        }

        private void CalculateGripDim()
        {
            int w = Width;
            int range = maximum - minimum;
            // Keeps the range at least 1 so the divisions below cannot divide by zero.
            if ( range < 1 )
                range = 1;
            // Height 300, range 1000 and LargeChange 100 give a grip 31 px tall. The grip is never
            // shorter than the bar is wide.
            gripHeight = Height * LargeChange / range + 1;
            if ( gripHeight < w )
            {
                gripHeight = w;
            }
            // Position 500 in the same setup puts the grip top at 151.
            gripTop = Height * ( position - minimum ) / range + 1;
            w = ScrollbarWidth;
            int oldH = gripper.Height;
            gripper.Bounds = ScaledRect( Width - w, gripTop, w, gripHeight );
            // Invalidated only when the grip height changes.
            if ( oldH != gripHeight )
                gripper.Invalidate();


        }
        protected internal override void OnTouchDown( TouchEventArgs e )
        {
            HandleMouseEvent( e, e.Position );
        }

        private void HandleMouseEvent( TouchEventArgs e, Point position )
        {
            // Always consumes the touch so that it is not handled further.
            e.Handled = true;
            Point p = PointToClient( position );
            int range = maximum - minimum;
            if ( range < 1 )
                range = 1;
            // Maps the touch's y offset within the bar onto the range. Height 300, range 1000 and
            // a tap at y 151 give 500.
            int pos = ( p.Y - 1 ) * range / Height + minimum;
            if ( pos < minimum )
                pos = minimum;
            // The value is clamped so the visible page never runs past maximum.
            int upper = maximum - largeChange;
            if ( pos > upper )
                pos = upper;
            Value = pos;
        }
    }
}
