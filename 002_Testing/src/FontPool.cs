/*
 * Creates two shared Arial font sprites once, when the class is first used: size 14 bold for items
 * and size 12 regular for text boxes.
 */
using System.Drawing;
using Bridezo.OpenGL;

namespace Testing
{
    public static class FontPool
    {
        public static readonly FontSprite ItemFont = FontSprite.FromData(GlFontFamily.Arial, 14, FontStyle.Bold);
        public static readonly FontSprite TextBoxFont = FontSprite.FromData(GlFontFamily.Arial, 12, FontStyle.Regular);
    }
}
