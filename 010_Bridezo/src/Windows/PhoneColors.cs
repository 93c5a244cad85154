/*
 * The phone's theme colors: light text on a dark background with a blue accent.
 */
using System.Drawing;

namespace Bridezo.Windows
{
    /// <summary>
    /// Theme colors, each set once when the class is first used; every color built from three
    /// components is fully opaque.
    /// </summary>
    public static class PhoneColors
    {
        public static readonly Color White = Color.White;
        public static readonly Color Dark = Color.FromArgb( 31, 31, 31 );
        public static readonly Color Text = Color.White;
        public static readonly Color Blue = Color.FromArgb( 27, 161, 226 );
        /// <summary>
        /// Accent reads Blue while the static fields initialize in text order, so Blue must stay
        /// declared above it to have its value here.
        /// </summary>
        public static readonly Color Accent = Blue;
        public static readonly Color Black = Color.Black;
        public static readonly Color Transparent = Color.Transparent;
        /// <summary>
        /// Light, MediumLight, Medium and MediumDark are grays that darken in that order: 204, 153,
        /// 115, 64.
        /// </summary>
        public static readonly Color Light = Color.FromArgb( 204, 204, 204 );
        public static readonly Color MediumLight = Color.FromArgb( 153, 153, 153 );
        public static readonly Color Medium = Color.FromArgb( 115, 115, 115 );
        public static readonly Color MediumDark = Color.FromArgb( 64, 64, 64 );
        public static readonly Color Brown = Color.FromArgb( 160, 80, 0 );
        public static readonly Color Red = Color.FromArgb( 229, 20, 0 );
        public static readonly Color Yellow = Color.FromArgb( 227, 200, 0 );
        public static readonly Color Green = Color.FromArgb( 51, 153, 51 );
        public static readonly Color Lime = Color.FromArgb( 141, 191, 51 );
        public static readonly Color Orange = Color.FromArgb( 240, 150, 9 );

        /// <summary>
        /// Each component must be 0 to 255, else Color.FromArgb throws ArgumentException.
        /// </summary>
        public static Color FromArgb( int alpha, int red, int green, int blue )
        {
            return Color.FromArgb( alpha, red, green, blue );
        }

        /// <summary>
        /// The color with the alpha, 0 to 255.
        /// </summary>
        public static Color AlphaColor( Color color, int alpha )
        {
            // Keeps the red, green and blue and swaps only the alpha: AlphaColor(Blue, 128) gives
            // alpha 128 with 27, 161, 226.
            return Color.FromArgb( alpha, color );
        }
    }
}
