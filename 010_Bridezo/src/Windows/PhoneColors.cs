/*
 * The phone's theme colors: light text on a dark background with a blue accent.
 */
using System.Drawing;

namespace Bridezo.Windows
{
    public static class PhoneColors
    {
        public static readonly Color White = Color.White;
        public static readonly Color Dark = Color.FromArgb( 31, 31, 31 );
        public static readonly Color Text = Color.White;
        public static readonly Color Blue = Color.FromArgb( 27, 161, 226 );
        public static readonly Color Accent = Blue;
    }
}
