/*
 * Draws a multi-stop color gradient with OpenGL as a triangle strip across the shape's width or
 * height. Each stop becomes two vertices on opposite edges with two identical packed colors, so
 * each pair of consecutive stops bounds a band that OpenGL shades between their colors. Vertex and
 * color arrays are built lazily in Render and cached. The property setters and CreateElements
 * discard them, and Render also rebuilds the colors when the effective alpha changes and the
 * vertices when Height changes.
 */
using System;
using Bridezo.Windows;
using Bridezo.Core;

namespace Bridezo.Shapes
{
    public class GradientStopShape : Shape
    {
        #region Fields
        private GradientStop[] gradientStops;
        /// <summary>
        /// Start and End bound the range of relative stops: a relative stop at Start lands on the
        /// near edge of the free length and one at End on its far edge.
        /// </summary>
        private short start;
        private short end;
        private Orientation orientation;
        /// <summary>
        /// Interleaved x,y shorts, four per stop; colorArray holds one packed RGBA int per vertex,
        /// two per stop.
        /// </summary>
        private short[] vertexArray;
        private int[] colorArray;
        /// <summary>
        /// lastAlpha and lastHeight record what the cached arrays were built for, so Render can
        /// tell when they are stale.
        /// </summary>
        private int lastAlpha;
        private int lastHeight;
        #endregion

        #region Properties
        public Orientation Orientation
        {
            get { return orientation; }
            set
            {
                if (orientation != value)
                {
                    orientation = value;
                    InvalidateArrays();
                    Invalidate();
                }
            }
        }

        public short Start
        {
            get { return start; }
            set
            {
                if (start != value)
                {
                    start = value;
                    InvalidateArrays();
                    Invalidate();
                }
            }
        }

        public short End
        {
            get { return end; }
            set
            {
                if (end != value)
                {
                    end = value;
                    InvalidateArrays();
                    Invalidate();
                }
            }
        }

        public GradientStop[] GradientStops
        {
            get { return gradientStops; }
            set
            {
                if (gradientStops != value)
                {
                    gradientStops = value;
                    InvalidateArrays();
                    Invalidate();
                }
            }
        }
        #endregion

        #region Protected Methods
        protected override void CreateElements()
        {
            base.CreateElements();
            vertexArray = null;
            colorArray = null;
        }
        #endregion

        #region Private Methods
        private void InvalidateArrays()
        {
            vertexArray = null;
            colorArray = null;
        }
        #endregion


        #region Public Methods
        public override void Render(Renderer renderer)
        {
            if (gradientStops == null)
                return;
            // Effective alpha combines renderer alpha and shape opacity on a 0–255 scale: renderer
            // alpha 255 with Opacity 128 gives 128.
            int alpha = (renderer.Alpha * Opacity) / 255;
            if (lastAlpha != alpha)
                colorArray = null;
            if (lastHeight != Height)
                vertexArray = null;
            if (colorArray == null)
                colorArray = GetColorArray(alpha);
            if (vertexArray == null)
                vertexArray = GetVertexArray();
            lastAlpha = alpha;
            lastHeight = Height;
            
            // Texturing and the texture-coordinate array are switched off so the per-vertex colors
            // alone fill the strip, then switched back on after drawing.
            OpenGL.Native.gl.Disable(OpenGL.Native.Capability.Texture2D);
            OpenGL.Native.gl.DisableClientState(OpenGL.Native.ClientStateArray.TextureCoordArray);

            OpenGL.Native.gl.EnableClientState(OpenGL.Native.ClientStateArray.ColorArray);

            OpenGL.Native.gl.ColorPointer(4, OpenGL.Native.glValueType.UnsignedByte, 0, colorArray);
            OpenGL.Native.gl.VertexPointer(2, OpenGL.Native.glValueType.Short, 0, vertexArray);

            // The vertex count is half the short count: six stops give 24 shorts, 12 vertices and
            // five bands.
            OpenGL.Native.gl.DrawArrays(OpenGL.Native.PrimitiveType.TriangleStrip, 0, vertexArray.Length/2);

            OpenGL.Native.gl.EnableClientState(OpenGL.Native.ClientStateArray.TextureCoordArray);
            OpenGL.Native.gl.Enable(OpenGL.Native.Capability.Texture2D);
            
            OpenGL.Native.gl.MatrixMode(OpenGL.Native.MatrixMode.ModelView);
        }

        private short[] GetVertexArray()
        {
            if (Orientation != Orientation.Landscape)
                return GetPortraitVertexArray();
            return GetLandscapeVertexArray();
        }

        private short[] GetLandscapeVertexArray()
        {
            // Absolute stops take fixed pixel lengths out of the width first, and the rest is
            // shared among relative stops by their position between start and end. Example: width
            // 120, one absolute stop of 20, start 0, end 20 leave a free width of 100, so a
            // relative stop at 6 sits at 100*6/20 = 30 plus the absolute pixels already passed.
            short height = (short)Height;
            int width = Width;
            int scope = this.end - this.start;
            GradientStop[] stops = GradientStopShape.ValidateStops(gradientStops);
            foreach (GradientStop s in stops)
            {
                if(s.Type == StopType.Absolute)
                    width -= s.Offset;
            }
            width = Math.Max(0, width);
            short[] array = new short[stops.Length * 4];
            int abs = 0;
            unsafe
            {
                int arrayIndex = 0;
                short offset = 0;
                short prevOffset = 0;
                foreach (GradientStop s in stops)
                {
                    if (s.Type == StopType.Absolute)
                    {
                        // An absolute stop sits Offset pixels past the previous stop, and abs
                        // shifts every later relative stop by the same amount.
                        abs += s.Offset;
                        offset = (short)(prevOffset + s.Offset);
                    }
                    else
                    {
                        offset = (short)(((width * (s.Offset - this.start)) / scope) + abs);
                    }
                    fixed (short* ptrStart = &array[arrayIndex])
                    {
                        // Each stop writes a vertical edge, (offset, height) then (offset, 0), so
                        // successive vertices zigzag the strip between the two sides.
                        ptrStart[0] = offset;
                        ptrStart[1] = height;

                        ptrStart[2] = offset;
                        ptrStart[3] = 0;
                    }
                    prevOffset = offset;
                    arrayIndex += 4;
                }
                return array;
            }
        }

        private int[] GetColorArray(int alpha)
        {
            GradientStop[] stops = GradientStopShape.ValidateStops(gradientStops);
            int[] array = new int[stops.Length * 2];
            int color = GetAlphaBlendColor(stops[0].Color, alpha);
            unsafe
            {
                int arrayIndex = 0;
                fixed (int* ptrArray = &array[0])
                    foreach (GradientStop s in stops)
                    {
                        // Each stop's own alpha is scaled by the effective alpha, and the color is
                        // written twice to match the stop's two vertices.
                        color = GetAlphaBlendColor(s.Color, alpha);
                        ptrArray[arrayIndex++] = color;
                        ptrArray[arrayIndex++] = color;
                    }
            }
            return array;
        }


        private short[] GetPortraitVertexArray()
        {
            // Mirrors the landscape case with the axes swapped: offsets run along the height, and
            // each stop's edge spans from x = width to x = 0.
            short width = (short)Width;
            int height = Height;
            int scope = this.end - this.start;
            GradientStop[] stops = GradientStopShape.ValidateStops(gradientStops);
            foreach (GradientStop s in stops)
            {
                if (s.Type == StopType.Absolute)
                    height -= s.Offset;
            }
            height = Math.Max(0, height);
            short[] array = new short[stops.Length * 4];
            int abs = 0;
            unsafe
            {
                int arrayIndex = 0;
                short offset = 0;
                short prevOffset = 0;
                foreach (GradientStop s in stops)
                {
                    if (s.Type == StopType.Absolute)
                    {
                        abs += s.Offset;
                        offset = (short)(prevOffset + s.Offset);
                    }
                    else
                    {
                        offset = (short)(((height * (s.Offset - this.start)) / scope) + abs);
                    }
                    fixed (short* ptrStart = &array[arrayIndex])
                    {
                        ptrStart[0] = width;
                        ptrStart[1] = offset;

                        ptrStart[2] = 0;
                        ptrStart[3] = offset;
                    }
                    prevOffset = offset;
                    arrayIndex += 4;
                }
                return array;
            }
        }
        #endregion

        #region Private Static Helper Methods
        /// <summary>
        /// A lone stop is duplicated so the strip gets four vertices and draws a solid fill; arrays
        /// of any other length pass through unchanged.
        /// </summary>
        private static GradientStop[] ValidateStops(GradientStop[] stops)
        {
            if (stops.Length == 1)
            {
                GradientStop stop = stops[0];
                stops = new GradientStop[] { stop, stop };
            }
            return stops;
        }
        private int GetAlphaBlendColor(OpenGL.Native.GlColor color, int alpha)
        {
            // Example: stop alpha 200 at effective alpha 128 becomes 200*128/255 = 100 after
            // integer division.
            color.A = (byte)((color.A * alpha) / 255);
            return color.Value;
        }

        #endregion
    }
}
