/*
 * Three fonts built once from the default family: size 16 regular, and size 14 in regular and
 * bold, shared by every reader.
 */
namespace OutlookHub.Utils
{
    using System.Drawing;
    using Bridezo.OpenGL;

    public static class FontPool
    {
        public static readonly FontSprite BigRegularFont = FontSprite.FromData(GlFontFamily.Default, 16, FontStyle.Regular);
        public static readonly FontSprite MediumRegularFont = FontSprite.FromData(GlFontFamily.Default, 14, FontStyle.Regular);
        public static readonly FontSprite MediumBoldFont = FontSprite.FromData(GlFontFamily.Default, 14, FontStyle.Bold);
    }
}
