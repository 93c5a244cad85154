/*
 * Button and trackbar-button shapes. Each one sets the texture, render style and default color
 * that the ColorShape base draws with.
 */
using System.Drawing;
using Bridezo.Images;
using Bridezo.OpenGL;

namespace Bridezo.Shapes
{
    public class TrackbarButtonShape : ColorShape
    {
        /// <summary>
        /// A DarkGray, Edged shape drawn with the trackbar button texture.
        /// </summary>
        protected override Texture TextureCore { get { return SysImages.TrackbarButton; } }
        protected override Color GetDefaultColor()
        {
            return Color.DarkGray;
        }
        protected override RenderStyle StyleCore { get { return RenderStyle.Edged; } }
    }
    /// <summary>
    /// Classes the button shape.
    /// </summary>
    public class ButtonShape : ColorShape
    {
        protected override Color GetDefaultColor()
        {
            return Color.FromArgb( 0x181818 );
        }
        /// <summary>
        /// Gets the style.
        /// </summary>
        /// <value>The style.</value>
        protected override RenderStyle StyleCore
        {
            get { return RenderStyle.Edged; }
        }
        /// <summary>
        /// Gets the texture.
        /// </summary>
        /// <value>The texture.</value>
        protected override Texture TextureCore
        {
            // The plain Edged button draws with the accent texture.
            get { return SysImages.Accent; }
        }
    }
    public class HighQualityButtonShape : ColorShape
    {
        protected override Color GetDefaultColor()
        {
            return Color.FromArgb( 0x181818 );
        }
        /// <summary>
        /// Gets the style.
        /// </summary>
        /// <value>The style.</value>
        protected override RenderStyle StyleCore
        {
            get { return RenderStyle.Edged; }
        }
        /// <summary>
        /// Gets the texture.
        /// </summary>
        /// <value>The texture.</value>
        protected override Texture TextureCore
        {
            get { return SysImages.AccentLuminance; }
        }
        /// <summary>
        /// Adds a separate alpha texture alongside the luminance texture, which the plain
        /// ButtonShape does not supply.
        /// </summary>
        protected override Texture AlphaTextureCore
        {
            get { return SysImages.AlphaAccent; }
        }
    }
    /// <summary>
    /// Keeps ButtonShape's default color but draws with the button texture in Plastic style.
    /// </summary>
    public class PlasticButtonShape : ButtonShape
    {
        /// <summary>
        /// Gets the texture.
        /// </summary>
        /// <value>The texture.</value>
        protected override Texture TextureCore
        {
            get { return SysImages.Button; }
        }
        /// <summary>
        /// Gets the style.
        /// </summary>
        /// <value>The style.</value>
        protected override RenderStyle StyleCore
        {
            get { return RenderStyle.Plastic; }
        }
    }
    /// <summary>
    /// Same texture and Plastic style as PlasticButtonShape, differing only in type.
    /// </summary>
    public class MetallicButtonShape : ButtonShape
    {
        /// <summary>
        /// Gets the texture.
        /// </summary>
        /// <value>The texture.</value>
        protected override Texture TextureCore
        {
            get { return SysImages.Button; }
        }
        /// <summary>
        /// Gets the style.
        /// </summary>
        /// <value>The style.</value>
        protected override RenderStyle StyleCore
        {
            get { return RenderStyle.Plastic; }
        }
    }
}
