/*
 * A menu of controls in a light gray box with a shadow. Shown for a control, it opens under the
 * control, or over it where there is no room, or above it and right-aligned with it when
 * MenuPosition is Top; a menu opened from an item of another menu lies over that one. It passes
 * the commands of its items on to that control, and an item's tap, or a tap beside the menus,
 * closes them all.
 */
using System.Drawing;
using Bridezo.Controls.Base;
using Bridezo.Controls.Classes;
using Bridezo.Shapes;

namespace Bridezo.Controls
{
    public class ContextMenu : ContextMenuBase
    {
        private readonly ModalBackground catcher = new ModalBackground() { Color = Color.Transparent };
        private Control anchorControl;

        public ContextMenu()
        {
            Width = 320;
            catcher.Tap += delegate { HideAll(); };
            Hidden += delegate { Screen.Detach( catcher ); };
            Styles.SetClass<MenuItem>( new Bridezo.Windows.Style() { TextColor = Color.Black } );
        }

        protected override Shape CreateDefaultBackground()
        {
            return new ContextMenuShape();
        }

        public Control AnchorControl
        {
            get { return anchorControl; }
        }

        public MenuPosition MenuPosition { get; set; }

        /// <summary>
        /// The menu whose item opened this one.
        /// </summary>
        public ContextMenu Owner { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            Invalidate( InvalidationFlag.Layout );
        }

        /// <summary>
        /// The menu's items; one that raises a command closes the menu.
        /// </summary>
        public ControlCollection Items
        {
            get { return Controls; }
        }

        protected override void OnCommand( CommandEventArgs e )
        {
            base.OnCommand( e );
            Hide();
        }

        public MenuItem AddItem( string text )
        {
            MenuItem item = new MenuItem( text ) { TextColor = Color.Black };
            Controls.Add( item );
            return item;
        }

        public void AddSeparator()
        {
            Controls.Add( new MenuSeparator() );
        }

        /// <summary>
        /// Opens the menu for the control.
        /// </summary>
        public void Show( Control anchor )
        {
            anchorControl = anchor;
            OnShowContextMenu();
            Size size = MeasureMenu();
            int height = size.Height;
            Point at = anchor.PointToScreen( Point.Empty );
            int right = System.Math.Max( 0, at.X + anchor.Width - Width );
            Point location;
            if ( Owner != null )
                location = new Point( right, System.Math.Max( 0, at.Y + anchor.Height - height ) );
            else if ( MenuPosition == MenuPosition.Top )
                location = new Point( right, at.Y - height );
            else
            {
                location = new Point( at.X + 24, at.Y + anchor.Height );
                if ( location.Y + height > Screen.Height )
                    location.Y = System.Math.Max( 0, location.Y - anchor.Height - height );
            }
            location.X = System.Math.Max( 0, System.Math.Min( location.X, Screen.Width - size.Width ) );
            Bounds = new Rectangle( location, size );
            if ( Owner == null )
                Screen.Attach( catcher );
            Screen.Detach( this );
            Show();
        }

        /// <summary>
        /// Called as the menu opens for its AnchorControl, before it is measured.
        /// </summary>
        protected virtual void OnShowContextMenu()
        {
        }

        /// <summary>
        /// The menu's size: Width wide, and as high as its items one under another.
        /// </summary>
        protected virtual Size MeasureMenu()
        {
            int height = 0;
            foreach ( Control item in Controls )
                height += item.Height;
            return new Size( Width, height );
        }

        /// <summary>
        /// Closes the menu, the one it was opened from and those opened from it.
        /// </summary>
        public void HideAll()
        {
            foreach ( Control item in Controls )
            {
                MenuItem menuItem = item as MenuItem;
                if ( menuItem == null )
                    continue;
                foreach ( Control sub in menuItem.Items )
                {
                    ContextMenu subMenu = sub.Parent as ContextMenu;
                    if ( subMenu != null && subMenu != this )
                        subMenu.Hide();
                }
            }
            Hide();
            if ( Owner != null )
                Owner.HideAll();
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
