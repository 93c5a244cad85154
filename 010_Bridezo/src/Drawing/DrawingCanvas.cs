/*
 * A bitmap to draw a texture's pixels on with System.Drawing. Disposing it makes the color key's
 * pixels transparent and hands the pixels to the texture.
 */
using System;
using System.Drawing;
using Bridezo.OpenGL;

namespace Bridezo.Drawing
{
    public class DrawingCanvas : IDisposable
    {
        private readonly Texture texture;
        private readonly Bitmap bitmap;
        private readonly Color colorKey;

        public DrawingCanvas( Texture texture, int width, int height, Color colorKey )
        {
            this.texture = texture;
            this.colorKey = colorKey;
            bitmap = new Bitmap( width, height );
            Graphics = Graphics.FromImage( bitmap );
        }

        public Graphics Graphics { get; private set; }

        public void Dispose()
        {
            Graphics.Dispose();
            bitmap.MakeTransparent( colorKey );
            texture.Load( bitmap );
            bitmap.Dispose();
        }
    }
}
