/*
 * A toolbar with the "..." button that opens its menu: expanded, the toolbar grows upward by its
 * menu items' heights, at most MaxMenuHeight, and Transition runs from 0 to 1 as it opens.
 */
using System;
using System.Drawing;
using System.Collections.ObjectModel;
using Bridezo.Controls.Base;
using Bridezo.Controls.Toolbars;
using Bridezo.OpenGL;
using Bridezo.UI;
using Bridezo.Windows;

namespace Bridezo.Controls
{
    public class Toolbar : ToolbarBase
    {
        public static readonly PropertyAccessor<ToolbarBase, float> TransitionProperty = PropertyAccessor.Register<ToolbarBase, float>(
            "Transition", t => t.Transition, ( t, v ) => t.Transition = v );

        private static readonly VisualStateManager expansion = new VisualStateManager( new VisualStateGroup(
            new VisualState( "Collapsed", new FloatTransition { Property = TransitionProperty, To = 0f, Duration = 250, Tracking = TrackMode.Keep } ),
            new VisualState( "Expanded", new FloatTransition { Property = TransitionProperty, To = 1f, Duration = 250, Tracking = TrackMode.Keep } ) ) );

        private readonly ToolbarMenuButton menuButton = new ToolbarMenuButton();
        private readonly ListBoxBase menu = new ListBoxBase();
        private readonly ToolbarButtonCollection buttons;

        public Toolbar()
        {
            StateManager = expansion;
            buttons = new ToolbarButtonCollection( this );
            Controls.AddRange( menuButton, menu );
        }

        /// <summary>
        /// Whether the "..." button that opens the menu shows.
        /// </summary>
        public bool IsMenuButtonVisible
        {
            get { return menuButton.Visible; }
            set { menuButton.Visible = value; }
        }

        /// <summary>
        /// The buttons, side by side in the middle of the bar.
        /// </summary>
        public ToolbarButtonCollection Buttons
        {
            get { return buttons; }
        }

        public ToolbarButton AddButton( Texture image )
        {
            return AddButton( image, null );
        }

        public ToolbarButton AddButton( Texture image, ICommand command )
        {
            ToolbarButton button = new ToolbarButton( image, command );
            buttons.Add( button );
            return button;
        }

        public MenuItem AddMenuItem( string text )
        {
            return AddMenuItem( text, null );
        }

        public MenuItem AddMenuItem( string text, ICommand command )
        {
            MenuItem item = new MenuItem( text ) { Command = command };
            menu.Items.Add( item );
            return item;
        }

        /// <summary>
        /// The menu's items, one under another.
        /// </summary>
        public ItemCollection MenuItems
        {
            get { return menu.Items; }
        }

        public override int DesiredSize
        {
            get
            {
                int height = 0;
                foreach ( Control item in menu.Items )
                    height += item.Height;
                return CollapsedSize + Math.Min( height, MaxMenuHeight );
            }
        }

        public override int CurrentSize
        {
            get { return CollapsedSize + (int)( ( DesiredSize - CollapsedSize ) * Transition ); }
        }

        /// <summary>
        /// The bar and its open menu are dark unless given a color.
        /// </summary>
        protected override Shapes.Shape CreateDefaultBackground()
        {
            return PhoneColors.Dark;
        }

        protected override void OnTransitionChanged()
        {
            if ( Window != null )
                Window.UpdateClientBounds();
            base.OnTransitionChanged();
        }

        protected override Rectangle GetLayoutArea( Control child, ref Rectangle bounds )
        {
            int index = buttons.IndexOf( child as ButtonBase );
            if ( child == menuButton )
                bounds = new Rectangle( Width - menuButton.Width, 0, menuButton.Width, CollapsedSize );
            else if ( index >= 0 )
                bounds = new Rectangle( ( Width - buttons.Count * CollapsedSize ) / 2 + index * CollapsedSize, 0, CollapsedSize, CollapsedSize );
            else
                bounds = new Rectangle( 0, CollapsedSize, Width, DesiredSize - CollapsedSize );
            return ClientBounds;
        }
    }

    public class ToolbarButtonCollection : Collection<ButtonBase>
    {
        private readonly Toolbar toolbar;

        internal ToolbarButtonCollection( Toolbar toolbar )
        {
            this.toolbar = toolbar;
        }

        public void AddRange( params ButtonBase[] buttons )
        {
            foreach ( ButtonBase button in buttons )
                Add( button );
        }

        protected override void InsertItem( int index, ButtonBase item )
        {
            base.InsertItem( index, item );
            toolbar.Controls.Add( item );
        }

        protected override void RemoveItem( int index )
        {
            toolbar.Controls.Remove( this[ index ] );
            base.RemoveItem( index );
        }
    }
}
