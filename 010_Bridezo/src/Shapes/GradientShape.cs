/*
 * Draws a rectangle shaded between two colors. Each color or orientation setter calls Invalidate,
 * and Render builds a four-corner triangle strip in the shape's own coordinates, coloring each
 * corner by Orientation.
 */
using System.Drawing;
using Bridezo.Core;
using Bridezo.OpenGL.Native;
using Bridezo.Utils;

namespace Bridezo.Shapes
{
    /// <summary>
    /// A rectangle shaded from StartColor at the top to EndColor at the bottom, or from the left
    /// to the right when its Orientation is Horizontal.
    /// </summary>
    public class GradientShape : Shape
    {
        private Color startColor;
        private Color endColor;
        private ColorOrientation orientation;

        public ColorOrientation Orientation
        {
            get { return orientation; }
            set
            {
                orientation = value;
                Invalidate();
            }
        }

        public Color StartColor
        {
            get { return startColor; }
            set
            {
                startColor = value;
                Invalidate();
            }
        }

        public Color EndColor
        {
            get { return endColor; }
            set
            {
                endColor = value;
                Invalidate();
            }
        }

        public override void Render( Renderer renderer )
        {
            // The renderer's alpha scales the shape's Opacity; for example, 255 and 128 give 128.
            int alpha = renderer.Alpha * Opacity / 255;
            int top = ColorUtil.AlphaSwapBRColor( startColor, alpha ).ToArgb();
            int bottom = ColorUtil.AlphaSwapBRColor( endColor, alpha ).ToArgb();
            // Corners in strip order: top-left, top-right, bottom-left, bottom-right.
            float[] vertices = { 0, 0, Width, 0, 0, Height, Width, Height };
            // Vertical gives the two top corners StartColor; Horizontal gives the two left corners
            // (indices 0 and 2) StartColor.
            int[] colors = orientation == ColorOrientation.Vertical ? new int[] { top, top, bottom, bottom } : new int[] { top, bottom, top, bottom };
            // No texture, texture coordinates or tint are passed, so only the per-corner colors
            // shade the strip.
            renderer.Draw( PrimitiveType.TriangleStrip, 4, vertices, null, null, null, Color.Empty, colors );
        }
    }
}
