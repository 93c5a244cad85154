/*
 * The graphics a texture is drawn on; disposing the canvas makes what was drawn the texture.
 */
using System;
using System.Drawing;
using Bridezo.OpenGL;

namespace Bridezo.Drawing
{
    public class DrawingCanvas : IDisposable
    {
        private readonly Texture texture;

        public DrawingCanvas( Texture texture, Graphics graphics )
        {
            this.texture = texture;
            Graphics = graphics;
        }

        public Graphics Graphics { get; private set; }

        public void Dispose()
        {
            Graphics.Dispose();
            texture.ReleaseGraphics();
        }
    }
}
