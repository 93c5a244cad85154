/*
 * An item that shows a name in small grey letters over its value.
 */
using System.Drawing;
using Bridezo.OpenGL;
using Bridezo.Shapes;

namespace Bridezo.Controls
{
    public class NameValueItem : Item
    {
        private readonly StringShape nameShape = new StringShape() { Color = Color.Gray, LineAlignment = Alignment.Top };
        private readonly StringShape valueShape = new StringShape() { LineAlignment = Alignment.Top, LineMode = LineMode.Word | LineMode.Wrap };
        private Margin padding = new Margin( 12, 4, 12, 4 );

        public NameValueItem()
        {
            AutoHeight = true;
            Shapes.AddLast( nameShape );
            Shapes.AddLast( valueShape );
        }

        public string Name
        {
            get { return nameShape.Text; }
            set
            {
                nameShape.Text = value;
                // Re-layout is needed because emptying or filling the name changes where the value
                // starts and, with AutoHeight, how high the item is.
                Invalidate( InvalidationFlag.Layout );
            }
        }

        public string Value
        {
            get { return valueShape.Text; }
            set
            {
                valueShape.Text = value;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        public bool IsReadonly { get; set; }

        /// <summary>
        /// Whether the item is as high as its name and value; otherwise its container sizes it.
        /// </summary>
        public bool AutoHeight { get; set; }

        public float NameFontScaleFactor
        {
            get { return nameShape.ScaleFactor; }
            set { nameShape.ScaleFactor = value; }
        }

        public FontSprite ValueFont
        {
            get { return valueShape.Font; }
            set
            {
                valueShape.Font = value;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        public Color NameColor
        {
            get { return nameShape.Color; }
            set { nameShape.Color = value; }
        }

        public Alignment Alignment
        {
            get { return valueShape.Alignment; }
            set { valueShape.Alignment = value; }
        }

        public Margin Padding
        {
            get { return padding; }
            set
            {
                padding = value;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        public override Color TextColor
        {
            get { return base.TextColor; }
            set
            {
                base.TextColor = value;
                // Only the value follows TextColor. The name keeps its own NameColor.
                valueShape.Color = value;
            }
        }

        protected override void OnLayout()
        {
            // The area inside the padding. With the default padding and a 480×100 item, this is
            // (12, 4, 456, 92).
            Rectangle rect = padding.LayoutChild( new Rectangle( Point.Empty, Size ) );
            // An empty name takes no height, so the value starts right at the top of the padded
            // area.
            int nameHeight = string.IsNullOrEmpty( Name ) ? 0 : nameShape.Font.CharHeight;
            // The value wraps within the padded width, and 10000 leaves the height effectively
            // unbounded. An empty value still reserves one line, so an auto-height item never
            // collapses to its padding alone.
            int lines = string.IsNullOrEmpty( Value ) ? 1 : valueShape.Font.WordWrapLines( Value, new Size( rect.Width, 10000 ), 0 ).Count;
            // Example: the padding gives 8, a name CharHeight of 20 adds 20, and two value lines
            // of 30 add 60, so Height is 88. Changing Height leaves the width unchanged, so the
            // wrap count above still holds.
            if ( AutoHeight )
                Height = padding.Height + nameHeight + lines * valueShape.Font.CharHeight;
            base.OnLayout();
            // The name sits at the top of the padded area, and the value is stacked directly under
            // it.
            nameShape.Bounds = new Rectangle( rect.X, rect.Y, rect.Width, nameHeight );
            valueShape.Bounds = new Rectangle( rect.X, rect.Y + nameHeight, rect.Width, lines * valueShape.Font.CharHeight );
        }
    }
}
