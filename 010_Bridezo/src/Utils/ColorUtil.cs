/*
 * Color arithmetic for the shapes: blends, alpha changes, the byte order GL reads, and the four
 * colors, top to bottom, that each gradient render style draws a color with.
 */
using System.Drawing;

namespace Bridezo.Utils
{
    public static class ColorUtil
    {
        public static Color FromArgb( int a, int r, int g, int b )
        {
            return Color.FromArgb( a, r, g, b );
        }

        public static Color AlphaColor( Color color, int alpha )
        {
            return Color.FromArgb( alpha, color );
        }

        /// <summary>
        /// Swaps red and blue and scales the color's alpha by alpha (0..255), so ToArgb gives the
        /// 0xAABBGGRR that GL reads as R, G, B, A bytes.
        /// </summary>
        public static Color AlphaSwapBRColor( Color color, int alpha )
        {
            return Color.FromArgb( color.A * alpha / 255, color.B, color.G, color.R );
        }

        /// <summary>
        /// Mixes the two colors, weight running from 0 (only a) to 256 (only b).
        /// </summary>
        public static Color InterpolateColor( Color a, Color b, int weight )
        {
            if ( weight < 0 )
                weight = 0;
            else if ( weight > 256 )
                weight = 256;
            return Color.FromArgb(
                a.A + ( b.A - a.A ) * weight / 256,
                a.R + ( b.R - a.R ) * weight / 256,
                a.G + ( b.G - a.G ) * weight / 256,
                a.B + ( b.B - a.B ) * weight / 256 );
        }

        /// <summary>
        /// Lays the foreground over the background with the given alpha (0..255).
        /// </summary>
        public static Color AlphaBlendColor( Color foreground, Color background, int alpha )
        {
            return InterpolateColor( background, foreground, alpha * 256 / 255 );
        }

        private static Color[] Shades( Color color, int top, int upper, int lower, int bottom )
        {
            return new Color[] { Shade( color, top ), Shade( color, upper ), Shade( color, lower ), Shade( color, bottom ) };
        }

        /// <summary>
        /// Lightens the color toward white for a positive amount and darkens it toward black for a
        /// negative one, amount out of 256.
        /// </summary>
        private static Color Shade( Color color, int amount )
        {
            Color target = amount < 0 ? Color.FromArgb( color.A, Color.Black ) : Color.FromArgb( color.A, Color.White );
            return InterpolateColor( color, target, System.Math.Abs( amount ) );
        }

        public static Color[] CreatePlasticColors( Color color )
        {
            return Shades( color, 128, 64, 0, 32 );
        }

        public static Color[] CreateFlatChromeColors( Color color )
        {
            return Shades( color, 48, 0, 0, -48 );
        }

        public static Color[] CreateGradientColors( Color color )
        {
            return Shades( color, 80, 40, 0, -40 );
        }

        public static Color[] CreateChromeColors( Color color )
        {
            return Shades( color, 160, 48, -48, 80 );
        }
    }
}
