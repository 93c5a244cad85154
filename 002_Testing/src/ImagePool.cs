using Bridezo.OpenGL;

namespace Testing
{
    /// <summary>
    /// The program's images, embedded PNGs; the art is missing, so they are blank placeholders.
    /// </summary>
    public static class ImagePool
    {
        public static readonly Texture Home = Texture.FromResource("Testing.Images.home.png");
        public static readonly Texture Plus = Texture.FromResource("Testing.Images.plus.png");
    }
}
