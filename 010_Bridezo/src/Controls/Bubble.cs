/*
 * A speech bubble of buttons: one tile for each button, side by side, and an arrow above or below
 * them. The bubble is as wide as its buttons, ButtonWidth each, and a pressed button's tile shows
 * in the selected color.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using Bridezo.OpenGL;
using Bridezo.Shapes;
using Bridezo.Windows;

namespace Bridezo.Controls
{
    public class Bubble : CompositeControlBase
    {
        public const int ButtonWidth = 100;
        public const int ButtonHeight = 64;

        private readonly BubbleShape shape = new BubbleShape();
        private readonly BubbleButtonCollection buttons;

        public Bubble()
        {
            buttons = new BubbleButtonCollection( this );
            IsFocusable = false;
            shape.SelectedColor = PhoneColors.Accent;
            Background = shape;
            Color = SysColors.DialogColor;
            OnButtonsChanged();
        }

        public BubbleButtonCollection Buttons
        {
            get { return buttons; }
        }

        public Placement ArrowPlacement
        {
            get { return shape.ArrowPlacement; }
            set
            {
                shape.ArrowPlacement = value;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        public int ArrowOffset
        {
            get { return shape.ArrowOffset; }
            set { shape.ArrowOffset = value; }
        }

        /// <summary>
        /// The color a pressed button's tile shows in.
        /// </summary>
        public Color ClipColor
        {
            get { return shape.SelectedColor; }
            set { shape.SelectedColor = value; }
        }

        internal void OnButtonsChanged()
        {
            shape.TileCount = buttons.Count;
            Size = new Size( ButtonWidth * Math.Max( 1, buttons.Count ), ButtonHeight + shape.ArrowSize - 3 );
            Invalidate( InvalidationFlag.Layout );
        }

        internal void Select( BubbleButton button )
        {
            shape.SelectedTile = buttons.IndexOf( button );
        }

        protected override void OnLayout()
        {
            base.OnLayout();
            for ( int i = 0; i < buttons.Count; i++ )
                buttons[ i ].Bounds = shape.GetTileRect( i );
        }
    }

    public class BubbleButtonCollection : Collection<BubbleButton>
    {
        private readonly Bubble bubble;

        internal BubbleButtonCollection( Bubble bubble )
        {
            this.bubble = bubble;
        }

        protected override void InsertItem( int index, BubbleButton item )
        {
            base.InsertItem( index, item );
            bubble.Controls.Add( item );
            bubble.OnButtonsChanged();
        }

        protected override void RemoveItem( int index )
        {
            bubble.Controls.Remove( this[ index ] );
            base.RemoveItem( index );
            bubble.OnButtonsChanged();
        }

        protected override void ClearItems()
        {
            foreach ( BubbleButton button in this )
                bubble.Controls.Remove( button );
            base.ClearItems();
            bubble.OnButtonsChanged();
        }
    }

    /// <summary>
    /// The text or image of one tile of a bubble, in the bubble's text color; a tap on it leaves
    /// the focus where it was.
    /// </summary>
    public class BubbleButton : Control
    {
        private Shape content;

        public BubbleButton()
        {
            IsFocusable = false;
        }

        public BubbleButton( string text )
            : this()
        {
            Content = text;
        }

        /// <summary>
        /// A string to show as text, or a texture to show as an image at its own size; gives back
        /// the shape.
        /// </summary>
        public object Content
        {
            get { return content; }
            set
            {
                if ( content != null )
                    Shapes.Remove( content );
                string text = value as string;
                content = text != null
                    ? new StringShape() { Text = text, Alignment = Alignment.Center, LineAlignment = Alignment.Center }
                    : (Shape)new ImageShape() { Image = (Texture)value };
                Shapes.AddLast( content );
                Invalidate( InvalidationFlag.Layout );
            }
        }

        protected internal override void OnTouchDown( TouchEventArgs e )
        {
            ( (Bubble)Parent ).Select( this );
            base.OnTouchDown( e );
        }

        protected internal override void OnTouchUp( TouchEventArgs e )
        {
            ( (Bubble)Parent ).Select( null );
            base.OnTouchUp( e );
        }

        protected override void OnLayout()
        {
            base.OnLayout();
            Rectangle bounds = ClientBounds;
            ImageShape image = content as ImageShape;
            if ( image != null )
                bounds.Inflate( ( image.Image.Width - bounds.Width ) / 2, ( image.Image.Height - bounds.Height ) / 2 );
            content.Bounds = bounds;
            content.Color = Parent.TextColor;
        }
    }
}
