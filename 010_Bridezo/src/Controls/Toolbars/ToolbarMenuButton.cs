/*
 * A square, non-focusable toolbar button labelled "..." that, when tapped inside a Toolbar, flips
 * the toolbar's expanded state and consumes the tap.
 */
using Bridezo.Shapes;

namespace Bridezo.Controls.Toolbars
{
    public class ToolbarMenuButton : ContentButton
    {
        public ToolbarMenuButton()
        {
            Content = "...";
            Size = new System.Drawing.Size(ToolbarBase.ToolbarSize, ToolbarBase.ToolbarSize);
            // Clearing the stretch flag keeps the button at the fixed toolbar-sized square.
            ControlFlags &= ~ControlFlags.StretchHorizontal;
            StyleName = "ToolbarMenuButton";
        }

        public override bool CanFocus
        {
            get
            {
                return false;
            }
        }

        protected Toolbar Toolbar
        {
            get { return Parent as Toolbar; }
        }

        protected override Shape CreateDefaultBackground()
        {
            return null;
        }

        /// <summary>
        /// Outside a Toolbar the tap is left untouched, and base OnTap is not called in either
        /// case.
        /// </summary>
        protected internal override void OnTap(TapEventArgs e)
        {
            Toolbar toolbar = this.Toolbar;
            if (toolbar != null)
            {
                e.Handled = true;
                toolbar.IsExpanded = !toolbar.IsExpanded;
                e.Cancel = true;
            }
        }
    }
}
