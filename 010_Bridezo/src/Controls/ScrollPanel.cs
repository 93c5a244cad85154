using System.Drawing;

namespace Bridezo.Controls
{
    /// <summary>
    /// A panel whose children a vertical pan scrolls, as far as the lowest of them reaches.
    /// </summary>
    public class ScrollPanel : Panel
    {
        private int offset;
        private int panOffset;

        public ScrollPanel()
        {
            ControlFlags |= ControlFlags.CanPan;
        }

        protected internal override void OnBeginPan( PanEventArgs e )
        {
            e.Handled = true;
            panOffset = offset;
            e.Value = Point.Empty;
        }

        protected internal override void OnPan( PanEventArgs e )
        {
            int bottom = 0;
            foreach ( Control child in Controls )
                bottom = System.Math.Max( bottom, child.Bounds.Bottom + offset );
            int value = System.Math.Max( 0, System.Math.Min( panOffset - e.Value.Y, bottom - Height ) );
            foreach ( Control child in Controls )
                child.Location = new Point( child.X, child.Y + offset - value );
            offset = value;
        }
    }
}
