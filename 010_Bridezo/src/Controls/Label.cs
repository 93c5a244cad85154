/*
 * Text in a control, drawn by one StringShape that fills it, in the label's text color or, unset,
 * that of the controls around it; Shadowed puts a dark shadow under the text.
 */
using System.Drawing;
using Bridezo.OpenGL;
using Bridezo.Shapes;

namespace Bridezo.Controls
{
    public class Label : Control
    {
        private readonly ShadowedStringShape textShape = new ShadowedStringShape();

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
                // A label with no size, or with that of its text, takes the size of the new text.
                bool fitsText = Size.IsEmpty || Size == TextSize;
                textShape.Text = value;
                if ( fitsText )
                    Size = TextSize;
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

        public bool Shadowed
        {
            get { return textShape.Shadowed; }
            set { textShape.Shadowed = value; }
        }

        /// <summary>
        /// The size the text is drawn at, times the font's.
        /// </summary>
        public float ScaleFactor
        {
            get { return textShape.ScaleFactor; }
            set { textShape.ScaleFactor = value; }
        }

        /// <summary>
        /// The opacity of the text, 0 to 255.
        /// </summary>
        public int Alpha
        {
            get { return textShape.Opacity; }
            set { textShape.Opacity = value; }
        }

        public int Bottom
        {
            get { return Bounds.Bottom; }
        }

        /// <summary>
        /// The size of the text on one line.
        /// </summary>
        public Size TextSize
        {
            get
            {
                Size size = Font.MeasureString( Text ?? "" );
                return new Size( (int)( size.Width * ScaleFactor ), (int)( size.Height * ScaleFactor ) );
            }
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
                if ( ( LineMode & LineMode.Wrap ) != 0 && Width > 0 )
                    size = new Size( (int)( Width / FontScale ), Font.WordWrapLines( Text, new Size( (int)( Width / FontScale ), 0 ), 0 ).Count * Font.CharHeight );
                Size = new Size( Margin.StretchesWidth ? Width : (int)( size.Width * FontScale ) + 1, (int)( size.Height * FontScale ) + 1 );
            }
            base.OnLayout();
            textShape.Bounds = ClientBounds;
            textShape.Color = InheritedTextColor;
        }
    }
}
