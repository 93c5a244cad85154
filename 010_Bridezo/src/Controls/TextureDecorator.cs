using Bridezo.Shapes;

namespace Bridezo.Controls
{
    /// <summary>
    /// A panel filled with its color.
    /// </summary>
    public class BackgroundDecorator : Panel
    {
        protected override Shape CreateDefaultBackground()
        {
            return new BackgroundShape();
        }
    }

    /// <summary>
    /// A panel filled with its color, in a gradient unless Gradiented is off, around one control.
    /// </summary>
    public class TextureDecorator : BackgroundDecorator
    {
        private Control control;

        public TextureDecorator()
        {
            Gradiented = true;
        }

        public bool Gradiented { get; set; }

        public Control Control
        {
            get { return control; }
            set
            {
                if ( control != null )
                    Controls.Remove( control );
                control = value;
                if ( value != null )
                    Controls.Add( value );
            }
        }

        protected override Shape CreateDefaultBackground()
        {
            return Gradiented ? new BackgroundShape() { Style = RenderStyle.Gradiented } : base.CreateDefaultBackground();
        }
    }
}
