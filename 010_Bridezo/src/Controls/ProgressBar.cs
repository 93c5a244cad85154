using System;
using System.Drawing;
using Bridezo.Animations;
using Bridezo.OpenGL;
using Bridezo.Shapes;

namespace Bridezo.Controls
{
    /// <summary>
    /// A bar filled in its color as far as Value goes from 0 to Maximum, with the value written on it
    /// when DisplayValue is set; GetDisplayText may change that text.
    /// </summary>
    public class ProgressBar : Control
    {
        private readonly BackgroundShape fill = new BackgroundShape();
        private readonly StringShape text = new StringShape() { Alignment = Alignment.Center, LineAlignment = Alignment.Center, Color = Color.Black };
        private int value;
        private int maximum = 100;
        private IntAnimation animation;

        public event EventHandler<DisplayTextEventArgs> GetDisplayText;

        public ProgressBar()
        {
            ReadOnly = true;
            Shapes.AddLast( fill );
            Shapes.AddLast( text );
        }

        public bool ReadOnly { get; set; }
        public bool DisplayValue { get; set; }

        public int Value
        {
            get { return value; }
            set
            {
                this.value = Math.Max( 0, value );
                Invalidate( InvalidationFlag.Layout );
            }
        }

        /// <summary>
        /// The value of a full bar, 100 unless set; a larger value fills the bar.
        /// </summary>
        public int Maximum
        {
            get { return maximum; }
            set
            {
                maximum = value;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        /// <summary>
        /// Moves the value there in a short animation.
        /// </summary>
        public void ChangeTo( int to )
        {
            if ( animation != null )
                animation.Abort();
            animation = new IntAnimation( 300, value, to, 0 );
            animation.Progress += ( s, e ) => { Value = e.Value; };
            animation.InvokeAsync();
        }

        protected override Shape CreateDefaultBackground()
        {
            return new ProgressBarShape();
        }

        protected override void OnLayout()
        {
            base.OnLayout();
            fill.Color = Color;
            fill.Bounds = new Rectangle( 2, 2, maximum > 0 ? ( Width - 4 ) * Math.Min( value, maximum ) / maximum : 0, Height - 4 );
            DisplayTextEventArgs e = new DisplayTextEventArgs() { Text = value.ToString() };
            if ( GetDisplayText != null )
                GetDisplayText( this, e );
            text.Text = DisplayValue ? e.Text : null;
            text.Bounds = ClientBounds;
        }
    }

    public class DisplayTextEventArgs : EventArgs
    {
        public string Text { get; set; }
    }
}
