/*
 * Typed wrappers for the OpenGL ES constants that the gl bindings accept, so each native call
 * takes only names of its own kind. The underlying type of each enum matches the parameter of the
 * function that receives it.
 */
namespace Bridezo.OpenGL.Native
{
    public enum Capability : uint
    {
        ScissorBox      = 0x0C10,  // GL_SCISSOR_BOX: a glGet name, glEnable only flags GL_INVALID_ENUM
        ScissorTest     = 0x0C11,  // GL_SCISSOR_TEST
        Blend           = 0x0BE2,  // GL_BLEND
        Texture2D       = 0x0DE1,  // GL_TEXTURE_2D
    }

    public enum ClientStateArray : uint
    {
        VertexArray       = 0x8074,  // GL_VERTEX_ARRAY
        ColorArray        = 0x8076,  // GL_COLOR_ARRAY
        TextureCoordArray = 0x8078,  // GL_TEXTURE_COORD_ARRAY
    }

    public enum PrimitiveType : uint
    {
        Triangles     = 0x0004,  // GL_TRIANGLES
        TriangleStrip = 0x0005,  // GL_TRIANGLE_STRIP
    }

    public enum MatrixMode : uint
    {
        ModelView   = 0x1700,  // GL_MODELVIEW
        Projection  = 0x1701,  // GL_PROJECTION
    }

    public enum BlendFactor : uint
    {
        SrcAlpha            = 0x0302,  // GL_SRC_ALPHA
        OneMinusSrcAlpha    = 0x0303,  // GL_ONE_MINUS_SRC_ALPHA
    }

    public enum PixelFormat : uint
    {
        Rgba        = 0x1908,  // GL_RGBA
    }

    public enum TextureParameter : uint
    {
        MagFilter   = 0x2800,  // GL_TEXTURE_MAG_FILTER
        MinFilter   = 0x2801,  // GL_TEXTURE_MIN_FILTER
        WrapS       = 0x2802,  // GL_TEXTURE_WRAP_S
        WrapT       = 0x2803,  // GL_TEXTURE_WRAP_T
    }

    /// <summary>
    /// Signed, because glTexParameteri takes its value as a GLint, while the other enums go to
    /// parameters of type GLenum, an unsigned int.
    /// </summary>
    public enum TextureValue : int
    {
        Linear      = 0x2601,  // GL_LINEAR
        ClampToEdge = 0x812F,  // GL_CLAMP_TO_EDGE
    }

    public enum ClearMask : uint
    {
        /// <summary>
        /// A bit of the mask that glClear takes rather than an enumeration value; it is the only
        /// bit listed here.
        /// </summary>
        ColorBuffer = 0x4000,  // GL_COLOR_BUFFER_BIT
    }
}
