/*
 * An image for GL to draw with. Its pixels come from a System.Drawing bitmap, a PNG stream or an
 * embedded PNG resource; they are stored padded to power-of-two sides (StorageSize) and go to GL
 * on the first draw that binds the texture, so a texture can be made before any GL context exists.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Bridezo.Drawing;
using Bridezo.OpenGL.Native;

namespace Bridezo.OpenGL
{
    public class Texture : IDisposable
    {
        private byte[] pixels;
        private Size size;
        private Size storageSize;
        private uint id;
        private bool loaded;
        private Bitmap canvas;

        public Texture()
        {
        }

        public Texture( Bitmap bitmap )
        {
            Load( bitmap );
        }

        public void LoadFromStream( Stream stream )
        {
            using ( Bitmap bitmap = new Bitmap( stream ) )
                Load( bitmap );
        }

        /// <summary>
        /// A drawing surface of that size; ReleaseGraphics makes what was drawn the texture, with
        /// the color key, fuchsia, transparent.
        /// </summary>
        public Graphics CreateGraphics( int width, int height )
        {
            canvas = new Bitmap( width, height );
            return Graphics.FromImage( canvas );
        }

        public void ReleaseGraphics()
        {
            canvas.MakeTransparent( Color.Fuchsia );
            Load( canvas );
            canvas.Dispose();
            canvas = null;
        }

        public static Texture FromStream( Stream stream )
        {
            using ( Bitmap bitmap = new Bitmap( stream ) )
                return new Texture( bitmap );
        }

        /// <summary>
        /// Loads a PNG embedded in the calling assembly under its manifest name.
        /// </summary>
        [MethodImpl( MethodImplOptions.NoInlining )]
        public static Texture FromResource( string name )
        {
            using ( Stream stream = Assembly.GetCallingAssembly().GetManifestResourceStream( name ) )
                return FromStream( stream );
        }

        /// <summary>
        /// Loads a PNG embedded in the calling assembly under its manifest name; the pixels are
        /// kept as RGBA whatever the format, and mask changes nothing here.
        /// </summary>
        [MethodImpl( MethodImplOptions.NoInlining )]
        public static Texture FromResource( string name, TextureFormat format, bool mask )
        {
            using ( Stream stream = Assembly.GetCallingAssembly().GetManifestResourceStream( name ) )
                return FromStream( stream );
        }

        /// <summary>
        /// A canvas of that size to draw the texture on, through CreateGraphics; disposing it
        /// makes what was drawn the texture. The color key is fuchsia, whatever is asked.
        /// </summary>
        public DrawingCanvas CreateCanvas( int width, int height, TextureFormat format, Color colorKey )
        {
            return new DrawingCanvas( this, CreateGraphics( width, height ) );
        }

        public Size Size { get { return size; } }
        public Size StorageSize { get { return storageSize; } }
        public int Width { get { return size.Width; } }
        public int Height { get { return size.Height; } }

        /// <summary>
        /// Takes the bitmap's pixels, as RGBA bytes, for the next bind to send to GL; one thread
        /// may load while another binds, so the two take turns.
        /// </summary>
        [MethodImpl( MethodImplOptions.Synchronized )]
        internal void Load( Bitmap bitmap )
        {
            size = bitmap.Size;
            storageSize = new Size( PowerOfTwo( size.Width ), PowerOfTwo( size.Height ) );
            BitmapData data = bitmap.LockBits( new Rectangle( Point.Empty, size ), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb );
            byte[] bgra = new byte[ size.Width * 4 ];
            pixels = new byte[ storageSize.Width * storageSize.Height * 4 ];
            for ( int y = 0; y < size.Height; y++ )
            {
                Marshal.Copy( new IntPtr( data.Scan0.ToInt64() + y * data.Stride ), bgra, 0, bgra.Length );
                int row = y * storageSize.Width * 4;
                for ( int x = 0; x < bgra.Length; x += 4 )
                {
                    pixels[ row + x ] = bgra[ x + 2 ];
                    pixels[ row + x + 1 ] = bgra[ x + 1 ];
                    pixels[ row + x + 2 ] = bgra[ x ];
                    pixels[ row + x + 3 ] = bgra[ x + 3 ];
                }
            }
            bitmap.UnlockBits( data );
            loaded = false;
        }

        private static int PowerOfTwo( int value )
        {
            int result = 1;
            while ( result < value )
                result <<= 1;
            return result;
        }

        [MethodImpl( MethodImplOptions.Synchronized )]
        internal void Bind()
        {
            if ( id == 0 )
                id = gl.GenTexture();
            gl.BindTexture( TargetTexture.Texture2D, id );
            if ( !loaded )
            {
                gl.TexParameteri( TargetTexture.Texture2D, TextureParameter.MinFilter, TextureValue.Linear );
                gl.TexParameteri( TargetTexture.Texture2D, TextureParameter.MagFilter, TextureValue.Linear );
                gl.TexParameteri( TargetTexture.Texture2D, TextureParameter.WrapS, TextureValue.ClampToEdge );
                gl.TexParameteri( TargetTexture.Texture2D, TextureParameter.WrapT, TextureValue.ClampToEdge );
                gl.TexImage2D( TargetTexture.Texture2D, 0, Native.PixelFormat.Rgba, storageSize.Width, storageSize.Height, 0, Native.PixelFormat.Rgba, glValueType.UnsignedByte, pixels );
                loaded = true;
            }
        }

        public void Dispose()
        {
            if ( id != 0 )
                gl.DeleteTexture( id );
            id = 0;
            loaded = false;
        }
    }
}
