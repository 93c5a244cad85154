/*
 * Draws the screen with OpenGL ES 1.1, in screen pixels with y running down. A control is drawn
 * at its place with its transformations, clipped by the scissor box to its bounds within its
 * parent's, at its opacity times its parent's: first its shapes, then its children, then its
 * chrome. A shape is drawn at its Location with its own transformations; its Render reads the
 * opacity to draw with from Alpha.
 */
using System.Collections.Generic;
using System.Drawing;
using Bridezo.Controls;
using Bridezo.OpenGL;
using Bridezo.OpenGL.Native;
using Bridezo.Shapes;

namespace Bridezo.Core
{
    public class Renderer
    {
        private readonly Screen screen;
        private int alpha = 255;
        private Rectangle scissorBox;

        public Renderer( Screen screen )
        {
            this.screen = screen;
        }

        /// <summary>
        /// The opacity, 0 to 255, of what is drawn now.
        /// </summary>
        public int Alpha
        {
            get { return alpha; }
        }

        /// <summary>
        /// Set while a shape draws its own shadow.
        /// </summary>
        public bool Shadowed { get; set; }

        public float ScaleX
        {
            get { return 1f; }
        }

        /// <summary>
        /// The clip rectangle in screen pixels, top left at the origin.
        /// </summary>
        public Rectangle ScissorBox
        {
            get { return scissorBox; }
            set
            {
                scissorBox = value;
                gl.Scissor( value.X, screen.Height - value.Bottom, value.Width, value.Height );
            }
        }

        public void Render()
        {
            gl.Viewport( 0, 0, screen.Width, screen.Height );
            gl.MatrixMode( MatrixMode.Projection );
            gl.LoadIdentity();
            gl.Orthof( 0, screen.Width, screen.Height, 0, -1000, 1000 );
            gl.MatrixMode( MatrixMode.ModelView );
            gl.LoadIdentity();
            gl.Disable( Capability.ScissorTest );
            gl.ClearColor( 0, 0, 0, 1 );
            gl.Clear( ClearMask.ColorBuffer );
            gl.Enable( Capability.Blend );
            gl.BlendFunc( BlendFactor.SrcAlpha, BlendFactor.OneMinusSrcAlpha );
            gl.Enable( Capability.ScissorTest );
            gl.EnableClientState( ClientStateArray.VertexArray );
            Rectangle all = new Rectangle( 0, 0, screen.Width, screen.Height );
            foreach ( Control control in screen.Roots )
                RenderControl( control, Point.Empty, all, 255 );
            screen.IsInvalid = false;
        }

        private void RenderControl( Control control, Point origin, Rectangle clip, int parentAlpha )
        {
            int a = parentAlpha * control.Opacity / 255;
            if ( !control.Visible || a == 0 )
                return;
            origin.Offset( control.Location );
            // A control moved by a translation is clipped where it is moved to.
            for ( Transformation t = control.Transformation; t != null; t = t.Next )
            {
                TranslateTransform move = t as TranslateTransform;
                if ( move != null )
                    origin.Offset( (int)move.X, (int)move.Y );
            }
            Rectangle box = Rectangle.Intersect( clip, new Rectangle( origin, control.Size ) );
            if ( box.Width <= 0 || box.Height <= 0 )
                return;
            gl.PushMatrix();
            gl.Translatef( control.X, control.Y, 0 );
            for ( Transformation t = control.Transformation; t != null; t = t.Next )
                t.Apply( control.Width, control.Height );
            ScissorBox = box;
            foreach ( Shape shape in control.Shapes )
                RenderShape( shape, a );
            CompositeControlBase composite = control as CompositeControlBase;
            if ( composite != null )
            {
                foreach ( Control child in composite.VisibleControls )
                    RenderControl( child, origin, box, a );
            }
            if ( control.Chrome != null )
            {
                ScissorBox = box;
                RenderShape( control.Chrome, a );
            }
            gl.PopMatrix();
        }

        public void RenderShape( Shape shape, int opacity )
        {
            if ( !shape.Visible )
                return;
            shape.PreLoad();
            int old = alpha;
            alpha = opacity;
            gl.PushMatrix();
            gl.Translatef( shape.X, shape.Y, 0 );
            if ( shape.Transformations != null )
            {
                foreach ( Transformation t in shape.Transformations )
                    t.Apply( shape.Width, shape.Height );
            }
            shape.Render( this );
            gl.PopMatrix();
            alpha = old;
        }

        public void RenderShapes( IEnumerable<Shape> shapes )
        {
            foreach ( Shape shape in shapes )
                RenderShape( shape, alpha );
        }

        /// <summary>
        /// Draws vertices (x, y pairs) as triangles or as strips of stripLength, with the texture
        /// and the alpha texture at the same texture coordinates, in one color or in one color a
        /// vertex (GL byte order).
        /// </summary>
        internal void Draw( PrimitiveType mode, int stripLength, float[] vertices, float[] texCoords, Texture texture, Texture alphaTexture, Color color, int[] colors )
        {
            int count = vertices.Length / 2;
            if ( count == 0 )
                return;
            gl.VertexPointer( 2, glValueType.Float, 0, vertices );
            SetTexture( texture, texCoords );
            if ( alphaTexture != null )
                SetAlphaUnit( alphaTexture, texCoords );
            if ( colors != null )
            {
                gl.EnableClientState( ClientStateArray.ColorArray );
                gl.ColorPointer( 4, glValueType.UnsignedByte, 0, colors );
            }
            else
            {
                gl.DisableClientState( ClientStateArray.ColorArray );
                gl.Color4ub( color.R, color.G, color.B, color.A );
            }
            if ( stripLength <= 0 )
                stripLength = count;
            for ( int first = 0; first < count; first += stripLength )
                gl.DrawArrays( mode, first, stripLength );
            if ( alphaTexture != null )
                SetAlphaUnit( null, null );
            gl.Enable( Capability.Texture2D );
            gl.EnableClientState( ClientStateArray.TextureCoordArray );
        }

        /// <summary>
        /// Puts a second texture, whose alpha multiplies the first's, on texture unit 1, or takes
        /// it away again.
        /// </summary>
        private static void SetAlphaUnit( Texture texture, float[] texCoords )
        {
            gl.ActiveTexture( TextureUnit.Texture1 );
            gl.ClientActiveTexture( TextureUnit.Texture1 );
            SetTexture( texture, texCoords );
            gl.ActiveTexture( TextureUnit.Texture0 );
            gl.ClientActiveTexture( TextureUnit.Texture0 );
        }

        private static void SetTexture( Texture texture, float[] texCoords )
        {
            if ( texture != null )
            {
                gl.Enable( Capability.Texture2D );
                texture.Bind();
                gl.EnableClientState( ClientStateArray.TextureCoordArray );
                gl.TexCoordPointer( 2, glValueType.Float, 0, texCoords );
            }
            else
            {
                gl.Disable( Capability.Texture2D );
                gl.DisableClientState( ClientStateArray.TextureCoordArray );
            }
        }
    }
}
