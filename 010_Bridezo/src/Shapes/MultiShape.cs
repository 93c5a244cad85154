/*
 * Shape types that fix a texture, style and default color, plus composite shapes. MultiShape holds
 * a list of child shapes. It renders them in list order, preloads them before its own elements and
 * passes its Size down to each one. Its Color is read from and written to the first child only.
 * RectBorderFillShape and LensShape stack a fill under a border, and LensShape derives its fill
 * alphas from one color. ShadowedBackgroundShape draws itself twice to produce a drop shadow.
 */
using System.Collections.Generic;
using System.Drawing;
using Bridezo.Controls;
using Bridezo.Core;
using Bridezo.Images;
using Bridezo.OpenGL;
using Bridezo.OpenGL.Native;
using Bridezo.Utils;
using Bridezo.Windows;

namespace Bridezo.Shapes
{
    /// <summary>
    /// Silver, Metalic-style border for progress bars.
    /// </summary>
    public class ProgressBarShape : ColorShape
    {
        protected override Texture TextureCore
        {
            get { return SysImages.ProgressBorder; }
        }
        protected override Color GetDefaultColor()
        {
            return Color.Silver;
        }
        protected override RenderStyle StyleCore
        {
            get { return RenderStyle.Metalic; }
        }
    }

    /// <summary>
    /// The track behind a trackbar; TrackbarFillShape draws the filled part with its own texture.
    /// </summary>
    public class TrackbarShape : ColorShape
    {
        protected override Texture TextureCore
        {
            get { return SysImages.TrackbarRange; }
        }
        protected override Color GetDefaultColor()
        {
            return Color.Silver;
        }
        protected override RenderStyle StyleCore
        {
            get { return RenderStyle.Edged; }
        }
    }
    public class TrackbarFillShape : ColorShape
    {
        protected override Texture TextureCore
        {
            get { return SysImages.TrackbarFill; }
        }
        protected override Color GetDefaultColor()
        {
            return Color.Silver;
        }
        protected override RenderStyle StyleCore
        {
            get { return RenderStyle.Edged; }
        }
    }

    /// <summary>
    /// Classes the multi shape, which internally handles multiple shapes to display a multi color shape.
    /// </summary>
    public class MultiShape : Shape
    {
        public override void Dispose()
        {
            // Children are owned by the MultiShape: disposing it disposes each child and empties
            // the list.
            foreach ( Shape shape in shapes )
            {
                shape.Dispose();
            }
            shapes.Clear();
            base.Dispose();
        }

        public List<Shape> Shapes { get { return shapes; } }

        public override void Render( Renderer renderer )
        {
            // The renderer draws the children in list order, so earlier entries lie underneath
            // later ones.
            renderer.RenderShapes( shapes );
        }

        protected override void CreateElements()
        {
            foreach ( Shape shape in shapes )
            {
                // Children are preloaded before the base creates this shape's own elements.
                shape.PreLoad();
            }
            base.CreateElements();
        }

        public override Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
                // Only a set through this property resizes the children, so shapes added later
                // keep their own size until Size is next set.
                OnSizeChanged();
            }
        }

        private void OnSizeChanged()
        {
            Size size = Size;
            foreach ( Shape shape in shapes )
            {
                shape.Size = size;
            }
        }

        public override Color Color
        {
            get
            {
                // With no children the getter returns Color.Empty and the setter does nothing.
                return shapes.Count > 0 ? shapes[0].Color : Color.Empty;
            }
            set
            {
                if ( shapes.Count > 0 )
                {
                    shapes[0].Color = value;
                }
            }
        }
        /// <summary>
        /// A field initializer, so the list exists before any derived constructor adds to it.
        /// </summary>
        private List<Shape> shapes = new List<Shape>();
    }
    public class RectBorderFillShape : MultiShape
    {
        private Shape borderShape;

        public RectBorderFillShape()
        {
            // Adding a Color to a List<Shape> relies on an implicit Color-to-Shape conversion.
            // This puts a fill first, so the inherited Color property maps to the fill and not to
            // the border.
            Shapes.Add( Color.Transparent );
            borderShape = new RectBorderShape() { Color = PhoneColors.Text };
            Shapes.Add( borderShape );
        }
        public Color BorderColor
        {
            get { return borderShape.Color; }
            set
            {
                // Invalidates only on a real change.
                if ( borderShape.Color != value )
                {
                    borderShape.Color = value;
                    Invalidate();
                }
            }
        }
    }
    public class ShadowedBackgroundShape : BackgroundShape
    {
        public override void Render( Renderer renderer )
        {
            // The Shadowed flag keeps the shadow pass from drawing a shadow of its own. The
            // scissor test is off so the offset copy is not clipped. The copy is shifted 6 px
            // right and 5 px down, then the shape is drawn again on top.
            if ( !renderer.Shadowed )
            {
                renderer.Shadowed = true;
                gl.Disable( Capability.ScissorTest );
                gl.PushMatrix();
                gl.Translatef( 6, 5, 0 );
                base.Render( renderer );
                gl.PopMatrix();
                gl.Enable( Capability.ScissorTest );
                renderer.Shadowed = false;
            }
            base.Render( renderer );
        }


    }

    /// <summary>
    /// Light gray rounded shape with a gradient and a drop shadow, also used as the default dialog
    /// background.
    /// </summary>
    public class ContextMenuShape : ShadowedBackgroundShape
    {
        protected override Texture TextureCore
        {
            get { return SysImages.Rounded; }
        }

        protected override RenderStyle StyleCore
        {
            get
            {
                return RenderStyle.Gradiented;
            }
        }

        protected override Color GetDefaultColor()
        {
            return Color.LightGray;
        }
    }

    /// <summary>
    /// The same look as ContextMenuShape but without the shadow.
    /// </summary>
    public class TileShape : BackgroundShape
    {
        protected override Texture TextureCore
        {
            get { return SysImages.Rounded; }
        }

        protected override RenderStyle StyleCore
        {
            get
            {
                return RenderStyle.Gradiented;
            }
        }

        protected override Color GetDefaultColor()
        {
            return Color.LightGray;
        }
    }

    public class TextBoxShape : ColorShape
    {
        protected override Texture TextureCore
        {
            get { return SysImages.TextBox; }
        }

        protected override RenderStyle StyleCore
        {
            get
            {
                return RenderStyle.Edged;
            }
        }

        protected override Color GetDefaultColor()
        {
            return Color.White;
        }
    }
    public class LensShape : MultiShape
    {
        private GradientShape gradientShape;
        private RectBorderShape borderShape;
        /// <summary>
        /// Stored here because Color is overridden, so the lens color does not live in the first
        /// child.
        /// </summary>
        private Color color = ColorUtil.FromArgb( 255, 200, 200, 255 );

        public LensShape()
        {
            // The gradient fades from alpha 128 to alpha 32 of the lens color.
            gradientShape = new GradientShape()
                                {
                                    EndColor = ColorUtil.FromArgb( 32, 200, 200, 255 ),
                                    StartColor = ColorUtil.FromArgb( 128, 200, 200, 255 )
                                };
            borderShape = new RectBorderShape() { Color = color };
            Shapes.Add( gradientShape );
            Shapes.Add( borderShape );
        }

        public override Color Color
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
                OnColorChanged();
            }
        }

        private void OnColorChanged()
        {
            // Blue at any alpha becomes a gradient from blue at alpha 128 to blue at alpha 32,
            // with a fully blue border.
            gradientShape.EndColor = ColorUtil.AlphaColor( color, 32 );
            gradientShape.StartColor = ColorUtil.AlphaColor( color, 128 );
            borderShape.Color = color;
            gradientShape.Invalidate();
            borderShape.Invalidate();
            Invalidate();
        }
    }
    public class RectBorderShape : BackgroundShape
    {
        protected override Texture TextureCore
        {
            get { return SysImages.RectBorder; }
        }

        protected override RenderStyle StyleCore
        {
            get
            {
                return RenderStyle.Edged;
            }
        }

        protected override Color GetDefaultColor()
        {
            return Color.White;
        }
    }

    /// <summary>
    /// Its color comes from SysColors.HighlightedItemColor through ColorCore, not from a
    /// default-color override.
    /// </summary>
    public class SelectedItemShape : BackgroundShapeBase
    {
        /// <summary>
        /// Gets the texture.
        /// </summary>
        /// <value>The texture.</value>
        protected override Texture TextureCore
        {
            get { return SysImages.ItemBackground; }
        }
        /// <summary>
        /// Gets the color core.
        /// </summary>
        /// <value>The color core.</value>
        protected override Color ColorCore
        {
            get { return SysColors.HighlightedItemColor; }
        }
        /// <summary>
        /// Gets the style core.
        /// </summary>
        /// <value>The style core.</value>
        protected override RenderStyle StyleCore
        {
            get { return RenderStyle.FlatChrome; }
        }
    }
    public class GrabberShape : BackgroundShape
    {
        protected override Texture TextureCore { get { return SysImages.Grabber; } }
        protected override Color GetDefaultColor()
        {
            return PhoneColors.Blue;
        }

        public GrabberShape()
        {
            // Defaults to an 18 x 18 handle.
            Size = new Size( 18, 18 );
        }
    }
}
