using System.Drawing;
using Bridezo.Controls.Base;
using Bridezo.Shapes;

namespace Bridezo.Controls
{
    /// <summary>
    /// A menu of controls in a light gray box with a shadow. Shown for a control, it opens under
    /// the control, or over it where there is no room, passes the commands of its items on to that
    /// control, and closes when an item or anything outside it is tapped.
    /// </summary>
    public class ContextMenu : ContextMenuBase
    {
        private const int ItemWidth = 320;
        private readonly ModalBackground catcher = new ModalBackground() { Opacity = 0 };
        private Control anchorControl;

        public ContextMenu()
        {
            catcher.Tap += delegate { Hide(); };
            Hiding += delegate { Screen.Detach( catcher ); };
        }

        protected override Shape CreateDefaultBackground()
        {
            return new ContextMenuShape();
        }

        public Control AnchorControl
        {
            get { return anchorControl; }
        }

        public MenuItem AddItem( string text )
        {
            MenuItem item = new MenuItem( text ) { TextColor = Color.Black };
            item.Tap += delegate { Hide(); };
            Controls.Add( item );
            return item;
        }

        /// <summary>
        /// Opens the menu for the control.
        /// </summary>
        public void Show( Control anchor )
        {
            anchorControl = anchor;
            OnShowContextMenu();
            Size size = MeasureMenu();
            Point location = anchor.PointToScreen( new Point( 24, anchor.Height ) );
            location.X = System.Math.Max( 0, System.Math.Min( location.X, Screen.Width - size.Width ) );
            if ( location.Y + size.Height > Screen.Height )
                location.Y = System.Math.Max( 0, location.Y - anchor.Height - size.Height );
            Bounds = new Rectangle( location, size );
            Screen.Attach( catcher );
            Show();
        }

        /// <summary>
        /// Called as the menu opens for its AnchorControl, before it is measured.
        /// </summary>
        protected virtual void OnShowContextMenu()
        {
        }

        /// <summary>
        /// The menu's size: ItemWidth wide, and as high as its items one under another.
        /// </summary>
        protected virtual Size MeasureMenu()
        {
            int height = 0;
            foreach ( Control item in Controls )
                height += item.Height;
            return new Size( ItemWidth, height );
        }

        protected override void Dispose( bool dispose )
        {
            Screen.Detach( catcher );
            catcher.Dispose();
            base.Dispose( dispose );
        }

        internal override Control RoutingParent
        {
            get { return anchorControl; }
        }

        protected override Rectangle GetLayoutArea( Control child, ref Rectangle bounds )
        {
            int top = 0;
            foreach ( Control item in Controls )
            {
                if ( item == child )
                    break;
                top += item.Height;
            }
            bounds = new Rectangle( 0, top, Width, child.Height );
            return ClientBounds;
        }
    }
}
