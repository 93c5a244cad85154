using System;
using System.Drawing;
using Bridezo.Animations;
using Bridezo.OpenGL;
using Bridezo.Shapes;

namespace Bridezo.Controls
{
    /// <summary>
    /// A bar filled in its color as far as Value goes from 0 to 100, with the value written on it
    /// when DisplayValue is set; GetDisplayText may change that text.
    /// </summary>
    public class ProgressBar : Control
    {
        private readonly BackgroundShape fill = new BackgroundShape();
        private readonly StringShape text = new StringShape() { Alignment = Alignment.Center, LineAlignment = Alignment.Center, Color = Color.Black };
        private int value;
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
                this.value = Math.Max( 0, Math.Min( 100, value ) );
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
            fill.Bounds = new Rectangle( 2, 2, ( Width - 4 ) * value / 100, Height - 4 );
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
