/*
 * Bindings to the machine's OpenGL ES 1.1 (libGLESv1_CM.so.1): the functions the framework calls.
 * glVertexPointer, glColorPointer and glTexCoordPointer keep the address they are given until the
 * next draw, so each array handed to them stays pinned until the next array of the same kind
 * replaces it.
 */
using System;
using System.Runtime.InteropServices;

namespace Bridezo.OpenGL.Native
{
    public static class gl
    {
        private const string Library = "libGLESv1_CM.so.1";

        /// <summary>
        /// Indexes into pinned: vertices, colors, then texture coordinates from TexCoordSlot on,
        /// one slot for each client texture unit.
        /// </summary>
        private const int VertexSlot = 0;
        private const int ColorSlot = 1;
        private const int TexCoordSlot = 2;

        /// <summary>
        /// Four handles cover vertices, colors, and texture coordinates for units 0 and 1.
        /// </summary>
        private static GCHandle[] pinned = new GCHandle[ 4 ];
        /// <summary>
        /// Offset of the unit last picked by ClientActiveTexture, 0 until it is first called;
        /// TexCoordPointer adds it to TexCoordSlot.
        /// </summary>
        private static int clientTextureUnit;

        /// <summary>
        /// Returns an address that GL may keep after the call. The array stays pinned in its slot
        /// until a different array replaces it there, and passing the same array again reuses the
        /// existing handle.
        /// </summary>
        private static IntPtr Pin( int slot, Array array )
        {
            if ( pinned[ slot ].IsAllocated )
            {
                // Target is compared by reference, so a separate array with equal contents is
                // pinned anew.
                if ( pinned[ slot ].Target == array )
                    return pinned[ slot ].AddrOfPinnedObject();
                // GL reads the old array only during a draw, so it can be unpinned before the new
                // pointer is passed.
                pinned[ slot ].Free();
            }
            pinned[ slot ] = GCHandle.Alloc( array, GCHandleType.Pinned );
            return pinned[ slot ].AddrOfPinnedObject();
        }

        public static void VertexPointer( int size, glValueType type, int stride, short[] pointer )
        {
            glVertexPointer( size, type, stride, Pin( VertexSlot, pointer ) );
        }

        /// <summary>
        /// This overload shares the vertex slot with the short one, so switching element type
        /// unpins the previous array.
        /// </summary>
        public static void VertexPointer( int size, glValueType type, int stride, float[] pointer )
        {
            glVertexPointer( size, type, stride, Pin( VertexSlot, pointer ) );
        }

        /// <summary>
        /// Colors arrive as ints, such as values packed by GlColor.Value; size and type tell GL how
        /// to read their bytes.
        /// </summary>
        public static void ColorPointer( int size, glValueType type, int stride, int[] pointer )
        {
            glColorPointer( size, type, stride, Pin( ColorSlot, pointer ) );
        }

        public static void TexCoordPointer( int size, glValueType type, int stride, float[] pointer )
        {
            // After ClientActiveTexture(Texture1) this pins into slot 2 + 1 = 3, so the
            // coordinates for unit 1 leave those of unit 0 pinned.
            glTexCoordPointer( size, type, stride, Pin( TexCoordSlot + clientTextureUnit, pointer ) );
        }

        public static void ClientActiveTexture( TextureUnit unit )
        {
            // Texture0 gives 0 and Texture1 gives 1. The native call is private, so this offset
            // cannot fall out of step with GL's client unit.
            clientTextureUnit = (int)( unit - TextureUnit.Texture0 );
            glClientActiveTexture( unit );
        }

        public static uint GenTexture()
        {
            // GL writes one new, unused texture name into this one-element array.
            uint[] ids = new uint[ 1 ];
            glGenTextures( 1, ids );
            return ids[ 0 ];
        }

        public static void DeleteTexture( uint id )
        {
            // GL ignores a name of 0 and any name that has no texture.
            glDeleteTextures( 1, new uint[] { id } );
        }

        [DllImport( Library, EntryPoint = "glEnable" )]
        public static extern void Enable( Capability cap );

        [DllImport( Library, EntryPoint = "glDisable" )]
        public static extern void Disable( Capability cap );

        [DllImport( Library, EntryPoint = "glEnableClientState" )]
        public static extern void EnableClientState( ClientStateArray array );

        [DllImport( Library, EntryPoint = "glDisableClientState" )]
        public static extern void DisableClientState( ClientStateArray array );

        /// <summary>
        /// Private, so every vertex array reaches GL through Pin.
        /// </summary>
        [DllImport( Library )]
        private static extern void glVertexPointer( int size, glValueType type, int stride, IntPtr pointer );

        [DllImport( Library )]
        private static extern void glColorPointer( int size, glValueType type, int stride, IntPtr pointer );

        [DllImport( Library )]
        private static extern void glTexCoordPointer( int size, glValueType type, int stride, IntPtr pointer );

        [DllImport( Library )]
        private static extern void glClientActiveTexture( TextureUnit unit );

        [DllImport( Library, EntryPoint = "glActiveTexture" )]
        public static extern void ActiveTexture( TextureUnit unit );

        [DllImport( Library, EntryPoint = "glDrawArrays" )]
        public static extern void DrawArrays( PrimitiveType mode, int first, int count );

        /// <summary>
        /// Selects the stack that the push, pop, load, translate, rotate, scale and ortho calls
        /// below act on.
        /// </summary>
        [DllImport( Library, EntryPoint = "glMatrixMode" )]
        public static extern void MatrixMode( MatrixMode mode );

        [DllImport( Library, EntryPoint = "glPushMatrix" )]
        public static extern void PushMatrix();

        [DllImport( Library, EntryPoint = "glPopMatrix" )]
        public static extern void PopMatrix();

        [DllImport( Library, EntryPoint = "glLoadIdentity" )]
        public static extern void LoadIdentity();

        [DllImport( Library, EntryPoint = "glTranslatef" )]
        public static extern void Translatef( float x, float y, float z );

        [DllImport( Library, EntryPoint = "glRotatef" )]
        public static extern void Rotatef( float angle, float x, float y, float z );

        [DllImport( Library, EntryPoint = "glScalef" )]
        public static extern void Scalef( float x, float y, float z );

        /// <summary>
        /// Multiplies the current matrix, so LoadIdentity comes first to get this projection alone.
        /// </summary>
        [DllImport( Library, EntryPoint = "glOrthof" )]
        public static extern void Orthof( float left, float right, float bottom, float top, float near, float far );

        [DllImport( Library, EntryPoint = "glViewport" )]
        public static extern void Viewport( int x, int y, int width, int height );

        /// <summary>
        /// Applies only while ScissorTest is enabled; x and y give the box's lower-left corner in
        /// window pixels.
        /// </summary>
        [DllImport( Library, EntryPoint = "glScissor" )]
        public static extern void Scissor( int x, int y, int width, int height );

        [DllImport( Library, EntryPoint = "glClearColor" )]
        public static extern void ClearColor( float red, float green, float blue, float alpha );

        [DllImport( Library, EntryPoint = "glClear" )]
        public static extern void Clear( ClearMask mask );

        /// <summary>
        /// With SrcAlpha, OneMinusSrcAlpha and Blend enabled, a color at alpha 64 of 255 adds about
        /// a quarter of itself to three quarters of what lies beneath.
        /// </summary>
        [DllImport( Library, EntryPoint = "glBlendFunc" )]
        public static extern void BlendFunc( BlendFactor source, BlendFactor destination );

        [DllImport( Library, EntryPoint = "glColor4ub" )]
        public static extern void Color4ub( byte red, byte green, byte blue, byte alpha );

        [DllImport( Library )]
        private static extern void glGenTextures( int n, uint[] textures );

        [DllImport( Library )]
        private static extern void glDeleteTextures( int n, uint[] textures );

        /// <summary>
        /// Later TexParameteri and TexImage2D calls on target act on the texture bound here.
        /// </summary>
        [DllImport( Library, EntryPoint = "glBindTexture" )]
        public static extern void BindTexture( TargetTexture target, uint texture );

        [DllImport( Library, EntryPoint = "glTexParameteri" )]
        public static extern void TexParameteri( TargetTexture target, TextureParameter name, TextureValue value );

        /// <summary>
        /// pixels is marshaled for this call alone, which is enough because GL copies the image
        /// before returning, unlike the pointer functions.
        /// </summary>
        [DllImport( Library, EntryPoint = "glTexImage2D" )]
        public static extern void TexImage2D( TargetTexture target, int level, PixelFormat internalFormat, int width, int height, int border, PixelFormat format, glValueType type, byte[] pixels );
    }
}
