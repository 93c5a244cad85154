namespace Bridezo.OpenGL
{
    /// <summary>
    /// The pixel format a texture is asked for; textures keep RGBA pixels whatever it is.
    /// </summary>
    public enum TextureFormat
    {
        Rgba,
        Color888Alpha,
        RGBA5551
    }
}
