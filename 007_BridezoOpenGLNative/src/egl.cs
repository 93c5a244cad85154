/*
 * Bindings to the machine's EGL (libEGL.so.1): what it takes to make an OpenGL ES 1.1 context
 * current on a native window and to show what was drawn.
 */
using System;
using System.Runtime.InteropServices;

namespace Bridezo.OpenGL.Native
{
    public static class egl
    {
        private const string Library = "libEGL.so.1";

        /// <summary>
        /// Attribute names and values for the lists passed to ChooseConfig and CreateContext; such
        /// a list alternates name and value and ends with None.
        /// </summary>
        public const int SurfaceType = 0x3033;
        public const int WindowBit = 0x0004;
        public const int RenderableType = 0x3040;
        public const int OpenGLES = 0x0001;
        public const int ContextClientVersion = 0x3098;
        public const int None = 0x3038;

        /// <summary>
        /// Returns a zero handle, EGL_NO_DISPLAY, when no display matches.
        /// </summary>
        [DllImport( Library, EntryPoint = "eglGetDisplay" )]
        public static extern IntPtr GetDisplay( IntPtr nativeDisplay );

        /// <summary>
        /// This must succeed on the display before any call below uses it; major and minor receive
        /// the EGL version.
        /// </summary>
        [DllImport( Library, EntryPoint = "eglInitialize" )]
        public static extern bool Initialize( IntPtr display, out int major, out int minor );

        /// <summary>
        /// Writes up to size matching configurations into configs and their number into count; with
        /// configs null, it only counts them.
        /// </summary>
        [DllImport( Library, EntryPoint = "eglChooseConfig" )]
        public static extern bool ChooseConfig( IntPtr display, int[] attributes, IntPtr[] configs, int size, out int count );

        [DllImport( Library, EntryPoint = "eglCreateWindowSurface" )]
        public static extern IntPtr CreateWindowSurface( IntPtr display, IntPtr config, IntPtr window, int[] attributes );

        [DllImport( Library, EntryPoint = "eglCreateContext" )]
        public static extern IntPtr CreateContext( IntPtr display, IntPtr config, IntPtr shareContext, int[] attributes );

        /// <summary>
        /// GL calls act on the context made current on the calling thread, so this must succeed
        /// before the gl bindings are used.
        /// </summary>
        [DllImport( Library, EntryPoint = "eglMakeCurrent" )]
        public static extern bool MakeCurrent( IntPtr display, IntPtr draw, IntPtr read, IntPtr context );

        /// <summary>
        /// Posts what was drawn into the surface's back buffer to its window.
        /// </summary>
        [DllImport( Library, EntryPoint = "eglSwapBuffers" )]
        public static extern bool SwapBuffers( IntPtr display, IntPtr surface );

        [DllImport( Library, EntryPoint = "eglTerminate" )]
        public static extern bool Terminate( IntPtr display );
    }
}
