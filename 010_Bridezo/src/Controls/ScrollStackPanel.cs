using System.Drawing;

namespace Bridezo.Controls
{
    /// <summary>
    /// A scroll panel that puts its controls one under another, each as high as it is.
    /// </summary>
    public class ScrollStackPanel : ScrollPanel
    {
        protected override Rectangle GetLayoutArea( Control child, ref Rectangle bounds )
        {
            int top = -YOffset;
            foreach ( Control control in Controls )
            {
                if ( control == child )
                    break;
                top += control.Height + control.Margin.Height;
            }
            bounds = new Rectangle( 0, top, Width, child.Height + child.Margin.Height );
            return bounds;
        }
    }
}
