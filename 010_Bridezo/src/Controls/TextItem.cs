/*
 * Keeps one text shape, centered up and down, whose text, font, alignment and color are the
 * item's. Layout fits the shape to the client area less the padding, 12 pixels left and right by
 * default, and disabling the item dims the text.
 */
using System.Drawing;
using Bridezo.OpenGL;
using Bridezo.Shapes;

namespace Bridezo.Controls
{
    /// <summary>
    /// An item that shows one line of text inside its padding.
    /// </summary>
    public class TextItem : Item
    {
        private readonly StringShape textShape = new StringShape() { LineAlignment = Alignment.Center };
        private Margin padding = new Margin( 12, 0, 12, 0 );

        public TextItem()
        {
            Height = 64;
            Shapes.AddLast( textShape );
        }

        public TextItem( string text )
            : this()
        {
            Text = text;
        }

        public string Text
        {
            get { return textShape.Text; }
            set { textShape.Text = value; }
        }

        public FontSprite Font
        {
            get { return textShape.Font; }
            set { textShape.Font = value; }
        }

        public Alignment Alignment
        {
            get { return textShape.Alignment; }
            set { textShape.Alignment = value; }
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
                // The color goes to the text shape as well as to the base, so the shape draws in
                // it.
                textShape.Color = value;
            }
        }

        protected override void OnEnabledChanged()
        {
            // Disabled text drops to opacity 96 of 255; enabled text is fully opaque.
            textShape.Opacity = Enabled ? 255 : 96;
            base.OnEnabledChanged();
        }

        protected override void OnLayout()
        {
            base.OnLayout();
            // Runs after base.OnLayout, so it uses ClientBounds and Size as they now are and picks
            // up any new Padding.
            textShape.Bounds = padding.Layout( ClientBounds, Size );
        }
    }
}
