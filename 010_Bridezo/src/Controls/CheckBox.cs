/*
 * A tappable check box: a square box at the left, a mark drawn inside it while checked, and
 * optional content to its right. A tap flips IsChecked, which starts a new layout and raises
 * CheckedChanged. OnLayout then shows or hides the mark and places all three shapes.
 */
using System;
using System.Drawing;
using Bridezo.Shapes;
using Bridezo.Windows;

namespace Bridezo.Controls
{
    /// <summary>
    /// A box that a tap checks and unchecks, with its content beside it: a shape, or a Text in the
    /// text color of the controls around it.
    /// </summary>
    public class CheckBox : Control
    {
        private readonly RectangleShape box = new RectangleShape() { Color = Color.White };
        private readonly RectangleShape mark = new RectangleShape() { Color = PhoneColors.Accent };
        private Shape content;
        private StringShape text;
        private bool isChecked;

        public event EventHandler CheckedChanged;

        public CheckBox()
        {
            Height = 64;
            Shapes.AddLast( box );
            Shapes.AddLast( mark );
        }

        public Shape Content
        {
            get { return content; }
            set
            {
                if ( content != null )
                    Shapes.Remove( content );
                content = value;
                if ( value != null )
                    Shapes.AddLast( value );
                Invalidate( InvalidationFlag.Layout );
            }
        }

        public string Text
        {
            get { return text != null ? text.Text : null; }
            // The text field keeps this string shape even after Content is set to another shape,
            // which is why OnLayout compares content with text.
            set { Content = text = new StringShape() { Text = value, LineAlignment = OpenGL.Alignment.Center }; }
        }

        public bool Checked
        {
            get { return IsChecked; }
            set { IsChecked = value; }
        }

        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                // Setting the value it already has does nothing: no new layout and no
                // CheckedChanged.
                if ( isChecked != value )
                {
                    isChecked = value;
                    Invalidate( InvalidationFlag.Layout );
                    if ( CheckedChanged != null )
                        CheckedChanged( this, EventArgs.Empty );
                }
            }
        }

        protected internal override void OnTap( TapEventArgs e )
        {
            IsChecked = !isChecked;
            base.OnTap( e );
        }

        protected override void OnLayout()
        {
            base.OnLayout();
            // The box is at most 40 square and centred vertically: with Height 64 it sits at y 12,
            // and with Height 30 it is 30 square at y 0.
            int size = Math.Min( Height, 40 );
            box.Bounds = new Rectangle( 0, ( Height - size ) / 2, size, size );
            // Shrinking by 8 on each side turns a 40 box into a 24 mark.
            mark.Bounds = Rectangle.Inflate( box.Bounds, -8, -8 );
            mark.Visible = isChecked;
            // Content starts 16 past the box: with Width 200 and a 40 box it sits at x 56 and is
            // 144 wide, and its width never goes below 0.
            if ( content != null )
                content.Bounds = new Rectangle( size + 16, 0, Math.Max( 0, Width - size - 16 ), Height );
            if ( text != null && content == text )
                text.Color = InheritedTextColor;
        }
    }
}
