/*
 * Declares uint-backed enums whose member values equal the OpenGL constants for texture units and
 * component data types.
 */
namespace Bridezo.OpenGL.Native
{
    public enum TextureUnit : uint
    {
        Texture0 = 0x84C0,
        /// <summary>
        /// Unit constants are consecutive, so unit n is 0x84C0 + n; only units 0 and 1 are named
        /// here.
        /// </summary>
        Texture1 = 0x84C1,
    }
    
    public enum glValueType : uint
    {
        Byte                = 0x1400,  // GL_BYTE              // 5120
        UnsignedByte        = 0x1401,  // GL_UNSIGNED_BYTE     // 5121
        Short               = 0x1402,  // GL_SHORT             // 5122
        UnsignedShort       = 0x1403,  // GL_UNSIGNED_SHORT    // 5123
        Float               = 0x1406,  // GL_FLOAT             // 5126
        /// <summary>
        /// GL_FIXED components are 16.16 fixed-point numbers.
        /// </summary>
        Fixed               = 0x140C,   // GL_FIXED            // 5132
        
        // Packed formats
        UnsignedShort4444   = 0x8033,  // GL_UNSIGNED_SHORT_4_4_4_4 // 32819
        UnsignedShort5551   = 0x8034,  // GL_UNSIGNED_SHORT_5_5_5_1 // 32820
        UnsignedShort565    = 0x8363,  // GL_UNSIGNED_SHORT_5_6_5   // 33635
    }
}
