using Bridezo.OpenGL;

namespace Bridezo.Controls.Interfaces
{
    /// <summary>
    /// interface to support the lens overview
    /// </summary>
    public interface ILensItemImage
    {
        /// <summary>
        /// Gets the lens image.
        /// </summary>
        /// <value>The lens image.</value>
        Texture LensImage { get; }
    }
}
