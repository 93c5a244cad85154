/*
 * A touch or drag turns an x position into a value in proportion to the width, and the Value
 * setter clamps it. A layout sizes the fill from that value. The begin of a drag gives the current
 * value's x as the start, so each pan position maps straight to a value.
 */
using System;
using System.Drawing;
using Bridezo.Shapes;
using Bridezo.Windows;

namespace Bridezo.Controls
{
    /// <summary>
    /// A bar filled as far as its value lies between its minimum and maximum; unless read-only, a
    /// touch sets the value where it is, and dragging moves it along.
    /// </summary>
    public class Slider : Control
    {
        private readonly RectangleShape range = new RectangleShape() { Color = Color.Gray };
        private readonly RectangleShape fill = new RectangleShape() { Color = PhoneColors.Accent };
        private int minimum;
        private int maximum = 100;
        private int value;

        public event EventHandler ValueChanged;

        public Slider()
        {
            Height = 32;
            ControlFlags |= ControlFlags.CanPan;
            Shapes.AddLast( range );
            Shapes.AddLast( fill );
        }

        public bool Readonly { get; set; }

        public int Minimum
        {
            get { return minimum; }
            set { minimum = value; Invalidate( InvalidationFlag.Layout ); }
        }

        public int Maximum
        {
            get { return maximum; }
            set { maximum = value; Invalidate( InvalidationFlag.Layout ); }
        }

        public int Value
        {
            get { return value; }
            set
            {
                // Clamped into the range. An unchanged value raises no ValueChanged and no layout.
                value = Math.Max( minimum, Math.Min( maximum, value ) );
                if ( this.value == value )
                    return;
                this.value = value;
                Invalidate( InvalidationFlag.Layout );
                if ( ValueChanged != null )
                    ValueChanged( this, EventArgs.Empty );
            }
        }

        public Color FillColor
        {
            get { return fill.Color; }
            set { fill.Color = value; }
        }

        protected internal override void OnTouchDown( TouchEventArgs e )
        {
            if ( !Readonly && Width > 0 )
                Value = minimum + ( PointToClient( e.Position ).X * ( maximum - minimum ) ) / Width;
            base.OnTouchDown( e );
        }

        protected internal override void OnBeginPan( PanEventArgs e )
        {
            if ( !Readonly && maximum > minimum )
            {
                e.Handled = true;
                // Value 25 of 0 to 100 on 200 pixels starts the pan at x 50. Nothing is handled
                // when the range is empty.
                e.Value = new Point( Width * ( value - minimum ) / ( maximum - minimum ), 0 );
            }
        }

        protected internal override void OnPan( PanEventArgs e )
        {
            if ( Width > 0 )
                Value = minimum + ( e.Value.X * ( maximum - minimum ) ) / Width;
            e.Handled = true;
        }

        protected override void OnLayout()
        {
            base.OnLayout();
            // The 12 pixel bar sits in the middle: Height 32 gives y 10.
            int y = ( Height - 12 ) / 2;
            range.Bounds = new Rectangle( 0, y, Width, 12 );
            // At least 1, so that a minimum equal to the maximum does not divide by zero.
            int span = Math.Max( 1, maximum - minimum );
            fill.Bounds = new Rectangle( 0, y, Width * ( value - minimum ) / span, 12 );
        }
    }
}
