using System;
using System.Drawing;
using Bridezo.Shapes;

namespace Bridezo.Controls
{
    /// <summary>
    /// A panel whose content the user pans up and down when it is higher than the panel; a bar at
    /// its right edge then shows which part of the content is in view.
    /// </summary>
    public class ScrollPanel : Panel
    {
        private const int ScrollbarWidth = 6;
        private readonly RectangleShape scrollbar = new RectangleShape() { Color = Color.Gray };
        private int yOffset;

        public ScrollPanel()
        {
            ControlFlags |= ControlFlags.CanPan;
            Shapes.AddLast( scrollbar );
        }

        public Color ScrollbarColor
        {
            get { return scrollbar.Color; }
            set { scrollbar.Color = value; }
        }

        /// <summary>
        /// How high the content is, down to the bottom of its lowest control.
        /// </summary>
        public int VirtualHeight
        {
            get
            {
                int bottom = 0;
                foreach ( Control child in Controls )
                    bottom = Math.Max( bottom, child.Bounds.Bottom + yOffset );
                return bottom;
            }
        }

        /// <summary>
        /// Lays the panel out again once the height of its content changed.
        /// </summary>
        public void InvalidateVirtualHeight()
        {
            Invalidate( InvalidationFlag.Layout );
        }

        public int YOffset
        {
            get { return yOffset; }
            set
            {
                yOffset = Math.Max( 0, value );
                Invalidate( InvalidationFlag.Layout );
            }
        }

        internal override void OnChildSizeChanged( Control child )
        {
            Invalidate( InvalidationFlag.Layout );
        }

        protected override Rectangle GetLayoutArea( Control child, ref Rectangle bounds )
        {
            Rectangle area = ClientBounds;
            area.Offset( 0, -yOffset );
            return area;
        }

        protected internal override void OnBeginPan( PanEventArgs e )
        {
            if ( !e.HorizontalMotion )
            {
                e.Handled = true;
                e.Value = new Point( 0, -yOffset );
            }
        }

        protected internal override void OnPan( PanEventArgs e )
        {
            YOffset = Math.Min( -e.Value.Y, Math.Max( 0, VirtualHeight - Height ) );
            e.Handled = true;
        }

        protected override void OnLayout()
        {
            base.OnLayout();
            int height = VirtualHeight;
            if ( yOffset > Math.Max( 0, height - Height ) )
            {
                // the content got shorter: no further down than its end
                yOffset = Math.Max( 0, height - Height );
                base.OnLayout();
            }
            scrollbar.Visible = height > Height;
            if ( height > Height )
                scrollbar.Bounds = new Rectangle( Width - ScrollbarWidth, Height * yOffset / height, ScrollbarWidth, Height * Height / height );
        }
    }
}
