/*
 * Text in a control, drawn by one StringShape that fills it.
 */
using System.Drawing;
using Bridezo.OpenGL;
using Bridezo.Shapes;

namespace Bridezo.Controls
{
    public class Label : Control
    {
        private readonly StringShape textShape = new StringShape();

        public Label()
        {
            Shapes.AddLast( textShape );
        }

        /// <summary>
        /// A label of the text, a line of its font high.
        /// </summary>
        public Label( string text )
            : this()
        {
            Text = text;
            Height = Font.CharHeight;
        }

        public string Text
        {
            get { return textShape.Text; }
            set
            {
                textShape.Text = value;
                Invalidate( InvalidationFlag.Text );
            }
        }

        public FontSprite Font
        {
            get { return textShape.Font; }
            set { textShape.Font = value; }
        }

        /// <summary>
        /// How much larger than the font the text is drawn.
        /// </summary>
        public float FontScale
        {
            get { return textShape.ScaleFactor; }
            set
            {
                textShape.ScaleFactor = value;
                Invalidate( InvalidationFlag.Text );
            }
        }

        /// <summary>
        /// Whether the label is as large as its text.
        /// </summary>
        public bool AutoSize { get; set; }

        public Alignment Alignment
        {
            get { return textShape.Alignment; }
            set { textShape.Alignment = value; }
        }

        public Alignment LineAlignment
        {
            get { return textShape.LineAlignment; }
            set { textShape.LineAlignment = value; }
        }

        public LineMode LineMode
        {
            get { return textShape.LineMode; }
            set { textShape.LineMode = value; }
        }

        public override Color TextColor
        {
            get { return base.TextColor; }
            set
            {
                base.TextColor = value;
                textShape.Color = value;
            }
        }

        protected override void OnLayout()
        {
            if ( AutoSize && Font != null && Text != null )
            {
                Size size = Font.MeasureString( Text );
                Size = new Size( (int)( size.Width * FontScale ) + 1, (int)( size.Height * FontScale ) + 1 );
            }
            base.OnLayout();
            textShape.Bounds = ClientBounds;
        }
    }
}
