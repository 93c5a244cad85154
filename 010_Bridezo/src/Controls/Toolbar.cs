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
        /// <summary>
        /// Lets the FloatTransitions below animate the toolbar's Transition by reading and writing
        /// it through this accessor.
        /// </summary>
        public static readonly PropertyAccessor<ToolbarBase, float> TransitionProperty = PropertyAccessor.Register<ToolbarBase, float>(
            "Transition", t => t.Transition, ( t, v ) => t.Transition = v );

        /// <summary>
        /// A single static manager shared by every Toolbar; entering "Expanded" animates Transition
        /// toward 1 and "Collapsed" toward 0, each with a Duration of 250.
        /// </summary>
        private static readonly VisualStateManager expansion = new VisualStateManager( new VisualStateGroup(
            new VisualState( "Collapsed", new FloatTransition { Property = TransitionProperty, To = 0f, Duration = 250, Tracking = TrackMode.Keep } ),
            new VisualState( "Expanded", new FloatTransition { Property = TransitionProperty, To = 1f, Duration = 250, Tracking = TrackMode.Keep } ) ) );

        private readonly ToolbarMenuButton menuButton = new ToolbarMenuButton();
        private readonly ListBoxBase menu = new ListBoxBase();
        private readonly ToolbarButtonCollection buttons;
        /// <summary>
        /// Nullable so that null means "not set by the caller", and the getter then follows whether
        /// the menu has items.
        /// </summary>
        private bool? isMenuButtonVisible;
        private Button leftButton;

        public Toolbar()
        {
            // Hooks this toolbar to the shared expansion states, so a state change drives
            // Transition and through it CurrentSize.
            StateManager = expansion;
            // Built in the constructor because the collection needs this toolbar, whose Controls
            // it adds each inserted button to.
            buttons = new ToolbarButtonCollection( this );
            // The menu is always a child; GetLayoutArea places it under the collapsed strip, so it
            // only shows as CurrentSize grows past CollapsedSize.
            Controls.AddRange( menuButton, menu );
        }

        /// <summary>
        /// Whether the "..." button that opens the menu shows; unset, while the menu has items.
        /// </summary>
        public bool IsMenuButtonVisible
        {
            // An explicit value wins; unset, a menu with no items hides the button and a single
            // item shows it.
            get { return isMenuButtonVisible ?? menu.Items.Count > 0; }
            set
            {
                isMenuButtonVisible = value;
                Invalidate( InvalidationFlag.Layout );
            }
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
            // Layout is invalidated because both DesiredSize and the menu button's visibility
            // depend on the menu's items.
            Invalidate( InvalidationFlag.Layout );
            return item;
        }

        /// <summary>
        /// The menu's items, one under another.
        /// </summary>
        public ItemCollection MenuItems
        {
            get { return menu.Items; }
        }

        /// <summary>
        /// The key at the left of the collapsed toolbar, as the older windows have it; made when
        /// first asked for.
        /// </summary>
        public Button LeftButton
        {
            get
            {
                // Until this getter runs, leftButton is null and no child of the toolbar matches
                // it in GetLayoutArea.
                if ( leftButton == null )
                {
                    leftButton = new Button() { Color = Color.FromArgb( 48, 48, 48 ), TextColor = Color.White };
                    Controls.Add( leftButton );
                }
                return leftButton;
            }
        }

        public override int DesiredSize
        {
            get
            {
                int height = 0;
                foreach ( Control item in menu.Items )
                    height += item.Height;
                // Sums every item's height and caps it, e.g. three 40-pixel items give 120, and
                // with a MaxMenuHeight of 100 the menu adds only 100.
                return CollapsedSize + Math.Min( height, MaxMenuHeight );
            }
        }

        public override int CurrentSize
        {
            // Interpolates between collapsed and fully open; with 120 pixels of menu and
            // Transition 0.5 the bar is CollapsedSize + 60, the cast truncating any fraction.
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
            // The window's UpdateClientBounds invalidates its layout, where the toolbar is given
            // CurrentSize as its height, so each animation step raises or lowers the bar; without
            // a window there is nothing to update.
            if ( Window != null )
                Window.UpdateClientBounds();
            base.OnTransitionChanged();
        }

        protected override Rectangle GetLayoutArea( Control child, ref Rectangle bounds )
        {
            // Children that are not in the button collection, such as the menu, give -1 here.
            int index = buttons.IndexOf( child as ButtonBase );
            if ( child == leftButton )
                bounds = new Rectangle( 0, 0, Width / 3, CollapsedSize );
            else if ( child == menuButton )
            {
                // Visibility is applied during layout, which is why the IsMenuButtonVisible setter
                // invalidates layout.
                menuButton.Visible = IsMenuButtonVisible;
                bounds = new Rectangle( Width - menuButton.Width, 0, menuButton.Width, CollapsedSize );
            }
            else if ( index >= 0 )
            {
                // a button keeps the width it was given, a square otherwise
                int left = 0, total = 0;
                // total sums all widths and left those before this button, so the row is centred;
                // e.g. widths 0, 80, 0 with a CollapsedSize of 64 give 208, and in a 480-wide bar
                // button 1 starts at 136 + 64 = 200.
                for ( int i = 0; i < buttons.Count; i++ )
                {
                    if ( i == index )
                        left = total;
                    total += buttons[ i ].Width > 0 ? buttons[ i ].Width : CollapsedSize;
                }
                bounds = new Rectangle( ( Width - total ) / 2 + left, 0, child.Width > 0 ? child.Width : CollapsedSize, CollapsedSize );
            }
            else
                bounds = new Rectangle( 0, CollapsedSize, Width, DesiredSize - CollapsedSize );
            // Each child's placement goes back through bounds; the returned area is the same
            // ClientBounds for every child.
            return ClientBounds;
        }
    }

    /// <summary>
    /// Keeps the toolbar's child controls in step with the collection, adding on insert and
    /// removing on remove.
    /// </summary>
    public class ToolbarButtonCollection : Collection<ButtonBase>
    {
        private readonly Toolbar toolbar;

        internal ToolbarButtonCollection( Toolbar toolbar )
        {
            this.toolbar = toolbar;
        }

        /// <summary>
        /// Goes through Add so that InsertItem, and with it the toolbar's Controls, sees each
        /// button.
        /// </summary>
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
            // The control is looked up and removed before the base removal, which would shift the
            // item at this index.
            toolbar.Controls.Remove( this[ index ] );
            base.RemoveItem( index );
        }
    }
}
