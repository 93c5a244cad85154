/*
 * A line of a context menu or of a toolbar's menu: its text, a check mark when Checked is true,
 * and an arrow when it has items of its own. A tap on an item with items opens them in a menu of
 * their own; on any other it raises Tap, its command and Click, and closes the menus.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Bridezo.OpenGL;
using Bridezo.Shapes;
using Bridezo.Windows;

namespace Bridezo.Controls
{
    public class MenuItem : TextItem
    {
        private readonly StringShape check = new StringShape() { Text = "\u2713", Alignment = Alignment.Center, LineAlignment = Alignment.Center, Color = Color.Black };
        private readonly StringShape arrow = new StringShape() { Text = "\u25c2", Alignment = Alignment.Center, LineAlignment = Alignment.Center, Color = Color.Black };
        private readonly List<Control> items = new List<Control>();
        private bool? isChecked;
        private ContextMenu subMenu;

        public event EventHandler Click;

        public MenuItem()
            : this( null )
        {
        }

        public MenuItem( string text )
            : base( text )
        {
            Shapes.AddLast( check );
            Shapes.AddLast( arrow );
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
        /// The context menu the item is in.
        /// </summary>
        public ContextMenu Menu
        {
            get { return Parent as ContextMenu; }
        }

        public MenuItem AddItem( string text )
        {
            return AddItem( text, null );
        }

        /// <summary>
        /// Adds an item of the item's own, with a check state unless that is null.
        /// </summary>
        public MenuItem AddItem( string text, bool? isChecked )
        {
            MenuItem item = new MenuItem( text ) { Checked = isChecked, TextColor = Color.Black };
            if ( isChecked != null )
                item.Padding = new Margin( 40, 0, 12, 0 );
            items.Add( item );
            return item;
        }

        public void AddSeparator()
        {
            items.Add( new MenuSeparator() );
        }

        public MenuItem( string text, ICommand command )
            : base( text )
        {
            Command = command;
        }

        protected internal override void OnTap( TapEventArgs e )
        {
            if ( items.Count > 0 )
            {
                e.Handled = true;
                if ( subMenu == null )
                {
                    subMenu = new ContextMenu() { Width = Menu.Width, Owner = Menu };
                    foreach ( Control item in items )
                        subMenu.Controls.Add( item );
                }
                subMenu.Show( this );
                return;
            }
            base.OnTap( e );
            for ( Control c = Parent; c != null; c = c.Parent )
            {
                Toolbar toolbar = c as Toolbar;
                if ( toolbar != null )
                    toolbar.IsExpanded = false;
            }
            if ( Click != null )
                Click( this, EventArgs.Empty );
            if ( Menu != null )
                Menu.HideAll();
        }

        protected override void OnLayout()
        {
            base.OnLayout();
            check.Bounds = new Rectangle( 0, 0, 40, Height );
            check.Visible = isChecked == true;
            arrow.Bounds = new Rectangle( Width - 40, 0, 40, Height );
            arrow.Visible = items.Count > 0;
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
