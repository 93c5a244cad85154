using System;
using System.Drawing;

namespace Bridezo.Controls
{
    /// <summary>
    /// A panel whose content the user pans up and down when it is higher than the panel.
    /// </summary>
    public class ScrollPanel : Panel
    {
        private int yOffset;

        public ScrollPanel()
        {
            ControlFlags |= ControlFlags.CanPan;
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
            int bottom = 0;
            foreach ( Control child in Controls )
                bottom = Math.Max( bottom, child.Bounds.Bottom + yOffset );
            YOffset = Math.Min( -e.Value.Y, Math.Max( 0, bottom - Height ) );
            e.Handled = true;
        }
    }
}
