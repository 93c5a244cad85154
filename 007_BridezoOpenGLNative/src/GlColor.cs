/*
 * A color in the byte order GL reads from a color array: red in the lowest byte, then green, blue
 * and alpha, so Value is 0xAABBGGRR. It is a struct, so a copy can change its alpha without
 * touching the original.
 */
using System.Drawing;

namespace Bridezo.OpenGL.Native
{
    public struct GlColor
    {
        public byte R;
        public byte G;
        public byte B;
        private byte a;

        public GlColor( int a, int r, int g, int b )
        {
            this.a = (byte)a;
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
        }

        public byte A
        {
            get { return a; }
            set { a = value; }
        }

        public int Value
        {
            get { return ( a << 24 ) | ( B << 16 ) | ( G << 8 ) | R; }
        }

        public static explicit operator GlColor( Color color )
        {
            return new GlColor( color.A, color.R, color.G, color.B );
        }
    }
}
