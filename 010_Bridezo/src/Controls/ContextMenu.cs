/*
 * A menu of items in a light gray box with a shadow. Shown for a control, it opens above it and
 * right-aligned with it when MenuPosition is Top, else under it; a menu opened from an item of
 * another menu lies over that one. A tap beside the menus closes them all.
 */
using System.Collections.Generic;
using System.Drawing;
using Bridezo.Controls.Base;
using Bridezo.Controls.Classes;
using Bridezo.Shapes;

namespace Bridezo.Controls
{
    public class ContextMenu : ContextMenuBase
    {
        private readonly List<Control> items = new List<Control>();
        private ModalBackground catcher;

        public ContextMenu()
        {
            Width = 320;
        }

        public MenuPosition MenuPosition { get; set; }

        /// <summary>
        /// The menu whose item opened this one.
        /// </summary>
        public ContextMenu Owner { get; set; }

        /// <summary>
        /// The items and separators, top down.
        /// </summary>
        public List<Control> Items
        {
            get { return items; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            Invalidate( InvalidationFlag.Layout );
        }

        public MenuItem AddItem( string text )
        {
            MenuItem item = new MenuItem( text );
            Add( item );
            return item;
        }

        public void AddSeparator()
        {
            Add( new MenuSeparator() );
        }

        internal void Add( Control item )
        {
            items.Add( item );
            Controls.Add( item );
        }

        /// <summary>
        /// Opens the menu beside the control.
        /// </summary>
        public void Show( Control anchor )
        {
            int height = 0;
            foreach ( Control item in items )
                height += item.Height;
            Rectangle at = new Rectangle( anchor.PointToScreen( Point.Empty ), anchor.Size );
            int x = System.Math.Max( 0, at.Right - Width );
            int y = Owner != null ? System.Math.Max( 0, at.Bottom - height ) : MenuPosition == MenuPosition.Top ? at.Top - height : at.Bottom;
            Bounds = new Rectangle( x, y, Width, height );
            if ( Owner == null )
            {
                catcher = new ModalBackground() { Color = Color.Transparent };
                catcher.Tap += delegate { HideAll(); };
                Screen.Attach( catcher );
            }
            Screen.Detach( this );
            Show();
        }

        /// <summary>
        /// Closes the menu, the one it was opened from and those opened from it.
        /// </summary>
        public void HideAll()
        {
            foreach ( Control item in items )
            {
                MenuItem menuItem = item as MenuItem;
                if ( menuItem != null )
                {
                    foreach ( Control sub in menuItem.Items )
                    {
                        if ( sub.Parent is ContextMenu && sub.Parent != this )
                            ( (ContextMenu)sub.Parent ).Hide( UI.TransitionMask.None );
                    }
                }
            }
            Hide( UI.TransitionMask.None );
            if ( catcher != null )
            {
                Screen.Detach( catcher );
                catcher = null;
            }
            if ( Owner != null )
                Owner.HideAll();
        }

        protected override void OnLayout()
        {
            base.OnLayout();
            int y = 0;
            foreach ( Control item in items )
            {
                item.Bounds = new Rectangle( 0, y, Width, item.Height );
                y += item.Height;
            }
        }

        protected override Shape CreateDefaultBackground()
        {
            return new ContextMenuShape();
        }
    }
}
