/*
 * Shapes are what controls are drawn with, in the control's coordinates. A shape that changes
 * calls Invalidate; before it is next drawn, PreLoad builds its elements again (CreateElements).
 *
 * ColorShape draws a texture tinted with a color, in a render style: Simple stretches the texture
 * over the shape; Edged keeps the texture's corners, a half texture each, and stretches the lines
 * between them; the gradient styles draw as Edged, in six rows that shade the color from top to
 * bottom, an upper and a lower gradient meeting in the middle (ColorArrays.GetColors, and for
 * Metalic ColorArrays.Create6QuadArray). Without a texture it is a plain rectangle of its color. While
 * the renderer draws shadows, it is drawn in translucent black.
 */
using System;
using System.Drawing;
using Bridezo.Core;
using Bridezo.OpenGL;
using Bridezo.OpenGL.Native;
using Bridezo.Utils;

namespace Bridezo.Shapes
{
    public enum RenderStyle
    {
        Simple,
        Edged,
        Plastic,
        FlatChrome,
        Gradiented,
        Metalic
    }

    public abstract class Shape : IDisposable
    {
        private bool visible = true;
        private int opacity = 255;
        private Rectangle bounds;
        private Color color;
        private bool invalid = true;

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                Screen.Current.Invalidate();
            }
        }

        /// <summary>
        /// From 0 (transparent) to 255 (opaque).
        /// </summary>
        public int Opacity
        {
            get { return opacity; }
            set
            {
                opacity = value;
                Screen.Current.Invalidate();
            }
        }

        public virtual Color Color
        {
            get { return color; }
            set
            {
                if ( color != value )
                {
                    color = value;
                    Invalidate();
                }
            }
        }

        public virtual Size Size
        {
            get { return bounds.Size; }
            set
            {
                if ( bounds.Size != value )
                {
                    bounds.Size = value;
                    Invalidate();
                }
            }
        }

        public Point Location
        {
            get { return bounds.Location; }
            set
            {
                bounds.Location = value;
                Screen.Current.Invalidate();
            }
        }

        public Rectangle Bounds
        {
            get { return bounds; }
            set
            {
                Location = value.Location;
                Size = value.Size;
            }
        }

        public int X { get { return bounds.X; } }
        public int Y { get { return bounds.Y; } }
        public int Width { get { return bounds.Width; } }
        public int Height { get { return bounds.Height; } }

        public Transformation[] Transformations { get; set; }

        public void Invalidate()
        {
            invalid = true;
            Screen.Current.Invalidate();
        }

        /// <summary>
        /// Builds the elements again if the shape changed since.
        /// </summary>
        public void PreLoad()
        {
            if ( invalid )
            {
                invalid = false;
                CreateElements();
            }
        }

        protected virtual void CreateElements()
        {
        }

        public abstract void Render( Renderer renderer );

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// A plain rectangle of the color.
        /// </summary>
        public static implicit operator Shape( Color color )
        {
            return new BackgroundShape() { Color = color };
        }

        /// <summary>
        /// The image, as large as it is.
        /// </summary>
        public static implicit operator Shape( Texture texture )
        {
            return new ImageShape() { Image = texture, Size = texture.Size };
        }

        /// <summary>
        /// The text, in the regular font.
        /// </summary>
        public static explicit operator Shape( string text )
        {
            return new StringShape() { Text = text, Alignment = Alignment.Center, LineAlignment = Alignment.Center };
        }

        /// <summary>
        /// A shape that draws nothing.
        /// </summary>
        public static Shape Empty
        {
            get { return EmptyShape.Instance; }
        }
    }

    public class ColorShape : Shape
    {
        private float[] vertices;
        private float[] texCoords;
        private int[] colorIndex;
        private int stripLength;

        protected virtual Texture TextureCore
        {
            get { return null; }
        }

        protected virtual Texture AlphaTextureCore
        {
            get { return null; }
        }

        protected virtual RenderStyle StyleCore
        {
            get { return RenderStyle.Edged; }
        }

        protected virtual Color ColorCore
        {
            get { return Color.IsEmpty ? GetDefaultColor() : Color; }
        }

        protected virtual Color GetDefaultColor()
        {
            return Color.White;
        }

        protected override void CreateElements()
        {
            base.CreateElements();
            Texture texture = TextureCore;
            int w = Width, h = Height;
            float u = 1f, v = 1f;
            int tw = w, th = h;
            if ( texture != null )
            {
                u = texture.Width / (float)texture.StorageSize.Width;
                v = texture.Height / (float)texture.StorageSize.Height;
                tw = texture.Width;
                th = texture.Height;
            }
            int bx = Math.Min( tw / 2, w / 2 ), by = Math.Min( th / 2, h / 2 );
            colorIndex = null;
            switch ( texture == null ? RenderStyle.Simple : StyleCore )
            {
                case RenderStyle.Simple:
                    Grid( new float[] { 0, w }, new float[] { 0, h }, new float[] { 0, u }, new float[] { 0, v } );
                    break;

                case RenderStyle.Plastic:
                case RenderStyle.FlatChrome:
                case RenderStyle.Gradiented:
                case RenderStyle.Metalic:
                    Grid( new float[] { 0, bx, w - bx, w }, new float[] { 0, by, h / 2, h / 2, h - by, h },
                        new float[] { 0, u / 2, u / 2, u }, new float[] { 0, v / 2, v / 2, v / 2, v / 2, v } );
                    break;

                default:
                    Grid( new float[] { 0, bx, w - bx, w }, new float[] { 0, by, h - by, h },
                        new float[] { 0, u / 2, u / 2, u }, new float[] { 0, v / 2, v / 2, v } );
                    break;
            }
        }

        /// <summary>
        /// One triangle strip for each band between two rows, and with each vertex the index of its
        /// grid point, row by row.
        /// </summary>
        private void Grid( float[] xs, float[] ys, float[] us, float[] vs )
        {
            int bands = ys.Length - 1;
            stripLength = xs.Length * 2;
            vertices = new float[ bands * stripLength * 2 ];
            texCoords = new float[ vertices.Length ];
            colorIndex = new int[ bands * stripLength ];
            int k = 0;
            for ( int row = 0; row < bands; row++ )
            {
                for ( int col = 0; col < xs.Length; col++ )
                {
                    for ( int r = row; r <= row + 1; r++ )
                    {
                        vertices[ k * 2 ] = xs[ col ];
                        vertices[ k * 2 + 1 ] = ys[ r ];
                        texCoords[ k * 2 ] = us[ col ];
                        texCoords[ k * 2 + 1 ] = vs[ r ];
                        colorIndex[ k++ ] = r * xs.Length + col;
                    }
                }
            }
        }

        public override void Render( Renderer renderer )
        {
            int alpha = renderer.Alpha * Opacity / 255;
            Color color = ColorCore;
            if ( alpha == 0 || color.A == 0 || vertices == null )
                return;
            Texture texture = TextureCore;
            RenderStyle style = texture == null ? RenderStyle.Simple : StyleCore;
            int[] colors = null;
            if ( renderer.Shadowed )
                color = Color.FromArgb( color.A / 2, Color.Black );
            else if ( style == RenderStyle.Plastic || style == RenderStyle.FlatChrome || style == RenderStyle.Gradiented || style == RenderStyle.Metalic )
            {
                int[] rows = style == RenderStyle.Metalic ? ColorArrays.Create6QuadArray( color, alpha, texture, Height ) : GradientRows( color, alpha, style, texture );
                colors = new int[ colorIndex.Length ];
                for ( int i = 0; i < colors.Length; i++ )
                    colors[ i ] = rows[ colorIndex[ i ] ];
            }
            color = Color.FromArgb( color.A * alpha / 255, color );
            renderer.Draw( PrimitiveType.TriangleStrip, stripLength, vertices, texCoords, texture, AlphaTextureCore, color, colors );
        }

        /// <summary>
        /// The colors of the six rows of the grid, four to a row, in GL byte order: the style's
        /// top and upper middle color shade the upper half, its lower middle and bottom color the
        /// lower half, and the rows at the texture's edges take the colors the shading has there.
        /// </summary>
        private int[] GradientRows( Color color, int alpha, RenderStyle style, Texture texture )
        {
            Color[] c = ColorArrays.GetColors( style, color );
            int weight = 256 * texture.StorageSize.Height / Math.Max( 1, Height );
            Color[] rows = { c[ 0 ], ColorUtil.InterpolateColor( c[ 0 ], c[ 1 ], weight ), c[ 1 ], c[ 2 ], ColorUtil.InterpolateColor( c[ 3 ], c[ 2 ], weight ), c[ 3 ] };
            int[] result = new int[ 24 ];
            for ( int i = 0; i < result.Length; i++ )
                result[ i ] = ColorUtil.AlphaSwapBRColor( rows[ i / 4 ], alpha ).ToArgb();
            return result;
        }
    }

    public class BackgroundShapeBase : ColorShape
    {
    }

    /// <summary>
    /// A background with a texture and render style of its own choosing, Edged unless set.
    /// </summary>
    public class BackgroundShape : BackgroundShapeBase
    {
        private Texture texture;
        private RenderStyle style = RenderStyle.Edged;

        public Texture Texture
        {
            get { return texture; }
            set
            {
                texture = value;
                Invalidate();
            }
        }

        public RenderStyle Style
        {
            get { return style; }
            set
            {
                style = value;
                Invalidate();
            }
        }

        protected override Texture TextureCore
        {
            get { return texture; }
        }

        protected override RenderStyle StyleCore
        {
            get { return style; }
        }
    }

    /// <summary>
    /// A plain rectangle of its color.
    /// </summary>
    public class RectangleShape : ColorShape
    {
    }

    /// <summary>
    /// An image stretched over the shape, tinted with the shape's color.
    /// </summary>
    public class ImageShape : ColorShape
    {
        private Texture image;

        public Texture Image
        {
            get { return image; }
            set
            {
                image = value;
                Invalidate();
            }
        }

        protected override Texture TextureCore
        {
            get { return image; }
        }

        protected override RenderStyle StyleCore
        {
            get { return RenderStyle.Simple; }
        }
    }
}
