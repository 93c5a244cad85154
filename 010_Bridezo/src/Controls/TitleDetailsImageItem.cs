/*
 * An item with an image on the left, a title and, under it, a line of details. Highlight marks
 * the first place where its text is in the title.
 */
using System;
using System.Drawing;
using Bridezo.OpenGL;
using Bridezo.Shapes;
using Bridezo.Windows;

namespace Bridezo.Controls
{
    public class TitleDetailsImageItem : Item
    {
        /// <summary>
        /// The space around the content; its top and bottom bound the details area, and its
        /// LeftZero is the gap after the image.
        /// </summary>
        protected Margin padding = new Margin( 12, 8, 12, 8 );
        protected readonly StringShape titleShape = new StringShape() { Font = FontSprite.Bold, LineAlignment = Alignment.Top };
        protected readonly StringShape detailsShape = new StringShape() { Color = Color.Gray, LineAlignment = Alignment.Top };
        protected readonly ImageShape imageShape = new ImageShape() { Visible = false };
        /// <summary>
        /// An accent rectangle behind the matched part of the title, hidden when nothing matches.
        /// </summary>
        private readonly RectangleShape highlightShape = new RectangleShape() { Color = PhoneColors.Accent, Visible = false };
        private Shape imageBackground;
        private string highlight;

        public TitleDetailsImageItem()
        {
            Shapes.AddLast( imageShape );
            // The highlight goes into Shapes before the title, so the mark lies behind the title's
            // text, as ImageBackground lies under the image.
            Shapes.AddLast( highlightShape );
            Shapes.AddLast( titleShape );
            Shapes.AddLast( detailsShape );
        }

        public string Title
        {
            // Never null, so layout can search and measure the title without checks.
            get { return titleShape.Text ?? string.Empty; }
            set
            {
                titleShape.Text = value;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        public string Details
        {
            get { return detailsShape.Text; }
            set
            {
                detailsShape.Text = value;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        public Texture Image
        {
            get { return imageShape.Image; }
            set
            {
                imageShape.Image = value;
                imageShape.Visible = value != null;
                // The shape takes the texture's size; null only hides it and leaves its size as it
                // was.
                if ( value != null )
                    imageShape.Size = value.Size;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        /// <summary>
        /// A shape drawn under the image, as large as it.
        /// </summary>
        public Shape ImageBackground
        {
            get { return imageBackground; }
            set
            {
                if ( imageBackground != null )
                    Shapes.Remove( imageBackground );
                imageBackground = value;
                if ( value != null )
                    Shapes.AddBefore( Shapes.Find( imageShape ), value );
                Invalidate( InvalidationFlag.Layout );
            }
        }

        public Color ImageColor
        {
            get { return imageShape.Color; }
            set { imageShape.Color = value; }
        }

        public FontSprite TitleFont
        {
            get { return titleShape.Font; }
            set
            {
                titleShape.Font = value;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        public FontSprite DetailsFont
        {
            get { return detailsShape.Font; }
            set
            {
                detailsShape.Font = value;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        public Alignment TitleLineAlignment
        {
            get { return titleShape.LineAlignment; }
            // Only the shape's line alignment changes here; unlike the fonts, no new layout is
            // requested.
            set { titleShape.LineAlignment = value; }
        }

        /// <summary>
        /// Text to mark in the title, wherever it first is, whatever its case.
        /// </summary>
        public string Highlight
        {
            get { return highlight; }
            set
            {
                highlight = value;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        public override Color TextColor
        {
            get { return base.TextColor; }
            set
            {
                base.TextColor = value;
                titleShape.Color = value;
            }
        }

        protected override void OnLayout()
        {
            base.OnLayout();
            LayoutShapes();
        }

        /// <summary>
        /// Places the image, the title and the details inside the padding.
        /// </summary>
        protected virtual void LayoutShapes()
        {
            Rectangle rect = padding.LayoutChild( ClientBounds );
            int x = rect.X;
            if ( Image != null )
            {
                // Centered up and down in the whole height, not the padded area: Height 100 and a
                // 64-pixel image give y 18.
                imageShape.Location = new Point( x, ( Height - imageShape.Height ) / 2 );
                if ( imageBackground != null )
                    imageBackground.Bounds = imageShape.Bounds;
                // The text starts after the image plus the padding's LeftZero gap.
                x += imageShape.Width + padding.LeftZero;
            }
            // The text width runs to the padded area's right edge and never drops below zero.
            int width = Math.Max( 0, rect.Right - x );
            int titleHeight = titleShape.Font.CharHeight;
            bool hasDetails = !string.IsNullOrEmpty( Details );
            // With details, the title sits at the top of the padded area; without them it is
            // centered: Height 80 and a 30-pixel font give y 25.
            int y = hasDetails ? rect.Y : ( Height - titleHeight ) / 2;
            titleShape.Bounds = new Rectangle( x, y, width, titleHeight );
            detailsShape.Visible = hasDetails;
            // Details start 4 pixels under the title and reach the padded bottom: top 8, bottom 92
            // and a 30-pixel title give y 42 and height 50.
            detailsShape.Bounds = new Rectangle( x, y + titleHeight + 4, width, Math.Max( 0, rect.Bottom - y - titleHeight - 4 ) );
            // A case-insensitive first match; a null or empty Highlight, or no match, hides the
            // mark.
            int index = string.IsNullOrEmpty( highlight ) ? -1 : Title.IndexOf( highlight, StringComparison.OrdinalIgnoreCase );
            highlightShape.Visible = index >= 0;
            if ( index >= 0 )
            {
                FontSprite font = titleShape.Font;
                // The mark starts at the width of the title's text before the match and is as wide
                // as the matched characters: "Hello World" with "wor" starts after the width of
                // "Hello ".
                highlightShape.Bounds = new Rectangle( x + font.MeasureString( Title, 0, index ).Width, y,
                    font.MeasureString( Title, index, highlight.Length ).Width, titleHeight );
            }
        }
    }
}
