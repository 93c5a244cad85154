/*
 * A line of a context menu: its text, a check mark when Checked is true, and an arrow when it
 * has items of its own. A tap on an item with items opens them in a menu of their own; on any
 * other it raises Tap and Click and closes the menus.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Bridezo.OpenGL;
using Bridezo.Shapes;

namespace Bridezo.Controls
{
    public class MenuItem : Control
    {
        public const int ItemHeight = 56;

        private readonly StringShape check = new StringShape() { Text = "\u2713", Alignment = Alignment.Center, LineAlignment = Alignment.Center };
        private readonly StringShape text = new StringShape() { LineAlignment = Alignment.Center };
        private readonly StringShape arrow = new StringShape() { Text = "\u25c2", Alignment = Alignment.Center, LineAlignment = Alignment.Center };
        private readonly List<Control> items = new List<Control>();
        private bool? isChecked;
        private ContextMenu subMenu;

        public event EventHandler Click;
        public event EventHandler<TapEventArgs> Tap;

        public MenuItem()
        {
            Height = ItemHeight;
            Shapes.AddLast( check );
            Shapes.AddLast( text );
            Shapes.AddLast( arrow );
        }

        public MenuItem( string text )
            : this()
        {
            Text = text;
        }

        public string Text
        {
            get { return text.Text; }
            set { text.Text = value; }
        }

        /// <summary>
        /// Checked or not, or null for an item that is no check at all.
        /// </summary>
        public bool? Checked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        /// <summary>
        /// The item's own items and separators.
        /// </summary>
        public List<Control> Items
        {
            get { return items; }
        }

        /// <summary>
        /// The menu the item is in.
        /// </summary>
        public ContextMenu Menu
        {
            get { return Parent as ContextMenu; }
        }

        public MenuItem AddItem( string text )
        {
            return AddItem( text, null );
        }

        public MenuItem AddItem( string text, bool? isChecked )
        {
            MenuItem item = new MenuItem( text ) { Checked = isChecked };
            items.Add( item );
            return item;
        }

        public void AddSeparator()
        {
            items.Add( new MenuSeparator() );
        }

        protected internal override void OnTap( TapEventArgs e )
        {
            e.Handled = true;
            if ( items.Count > 0 )
            {
                if ( subMenu == null )
                {
                    subMenu = new ContextMenu() { Width = Menu.Width, Owner = Menu };
                    foreach ( Control item in items )
                        subMenu.Add( item );
                }
                subMenu.Show( this );
                return;
            }
            ContextMenu menu = Menu;
            if ( menu != null )
                menu.HideAll();
            if ( Tap != null )
                Tap( this, e );
            if ( Click != null )
                Click( this, EventArgs.Empty );
        }

        protected override void OnLayout()
        {
            base.OnLayout();
            check.Bounds = new Rectangle( 0, 0, 40, Height );
            check.Visible = isChecked == true;
            text.Bounds = new Rectangle( 40, 0, Width - 80, Height );
            arrow.Bounds = new Rectangle( Width - 40, 0, 40, Height );
            arrow.Visible = items.Count > 0;
            check.Color = text.Color = arrow.Color = Enabled ? Color.Black : Color.Gray;
        }
    }

    /// <summary>
    /// A line between the items of a menu.
    /// </summary>
    public class MenuSeparator : Control
    {
        public MenuSeparator()
        {
            Height = 9;
            Shapes.AddLast( new BackgroundShape() { Color = Color.Gray, Bounds = new Rectangle( 8, 4, 1000, 1 ) } );
        }
    }
}
