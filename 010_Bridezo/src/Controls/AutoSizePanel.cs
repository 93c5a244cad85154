/*
 * A panel as high as the highest of its controls with its margin; each control is laid out by
 * its margin over the whole panel. A stack panel counts as high as its controls.
 */
using System;

namespace Bridezo.Controls
{
    public class AutoSizePanel : CompositeControlBase
    {
        internal override void OnChildSizeChanged( Control child )
        {
            Invalidate( InvalidationFlag.Layout );
        }

        protected override void OnLayout()
        {
            int height = 0;
            foreach ( Control child in Controls )
            {
                StackPanel stack = child as StackPanel;
                height = Math.Max( height, ( stack != null ? stack.ContentLength : child.Height ) + child.Margin.Height );
            }
            Height = height;
            base.OnLayout();
        }
    }
}
