/*
 * A background shaded between the colors of its four corners.
 */
using System.Drawing;
using Bridezo.Core;
using Bridezo.OpenGL.Native;
using Bridezo.Shapes;
using Bridezo.Utils;

namespace Bridezo.Visuals
{
    public class BackgroundVisual : Visual
    {
        private readonly CornerGradientShape shape = new CornerGradientShape();

        protected internal override Shape Shape
        {
            get { return shape; }
        }

        /// <summary>
        /// The colors of the top left, top right, bottom left and bottom right corners.
        /// </summary>
        public Color[] Colors
        {
            get { return shape.Colors; }
            set { shape.Colors = value; }
        }
    }
}

namespace Bridezo.Shapes
{
    /// <summary>
    /// A rectangle shaded between the colors of its four corners.
    /// </summary>
    public class CornerGradientShape : Shape
    {
        public Color[] Colors { get; set; }

        public override void Render( Renderer renderer )
        {
            int alpha = renderer.Alpha * Opacity / 255;
            int[] colors = new int[ 4 ];
            for ( int i = 0; i < 4; i++ )
                colors[ i ] = ColorUtil.AlphaSwapBRColor( Colors[ i ], alpha ).ToArgb();
            float[] vertices = { 0, 0, Width, 0, 0, Height, Width, Height };
            renderer.Draw( PrimitiveType.TriangleStrip, 4, vertices, null, null, null, Color.Empty, colors );
        }
    }
}
