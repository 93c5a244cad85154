/*
 * A context menu that pops up from nothing to its full size. Its Items lie one under another
 * inside its Padding, as wide as the menu's Width, and a tap on one closes it. ShowContextMenu is
 * raised as it opens, once AnchorControl is the control it opens for, so that the menu can be
 * fitted to that control.
 */
using System;
using System.Drawing;
using Bridezo.Controls.Forms;

namespace Bridezo.Controls
{
    public class PopupMenu : ContextMenu
    {
        private Margin padding;

        public event EventHandler ShowContextMenu;

        public PopupMenu()
        {
            StateManager = FormVisibilityManager.PopupContextMenu;
        }

        public ControlCollection Items
        {
            get { return Controls; }
        }

        public Margin Padding
        {
            get { return padding; }
            set
            {
                padding = value;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        /// <summary>
        /// The color of the items' text.
        /// </summary>
        public override Color TextColor
        {
            get { return base.TextColor; }
            set
            {
                base.TextColor = value;
                foreach ( Control item in Controls )
                    item.TextColor = value;
            }
        }

        protected override void OnShowContextMenu()
        {
            if ( ShowContextMenu != null )
                ShowContextMenu( this, EventArgs.Empty );
        }

        protected override Size MeasureMenu()
        {
            Size size = base.MeasureMenu();
            return new Size( Width > 0 ? Width : size.Width, size.Height + padding.Height );
        }

        protected override Rectangle GetLayoutArea( Control child, ref Rectangle bounds )
        {
            Rectangle area = base.GetLayoutArea( child, ref bounds );
            bounds = padding.LayoutChild( new Rectangle( bounds.X, bounds.Y, bounds.Width, bounds.Height + padding.Height ) );
            return area;
        }

        protected internal override void OnTap( TapEventArgs e )
        {
            base.OnTap( e );
            Hide();
        }
    }
}
