/*
 * Creates four fonts of the default GL family once and shares them as static fields: bold and
 * regular at size 16, regular at 14, and regular at 10.
 */
namespace Passwords.Utils
{
	using System.Drawing;
	using Bridezo.OpenGL;

	public static class FontCache
	{
		public static readonly FontSprite BigBoldFont = FontSprite.FromData(GlFontFamily.Default, 16, FontStyle.Bold);
		public static readonly FontSprite BigRegularFont = FontSprite.FromData(GlFontFamily.Default, 16, FontStyle.Regular);
		public static readonly FontSprite MediumRegularFont = FontSprite.FromData(GlFontFamily.Default, 14, FontStyle.Regular);
		public static readonly FontSprite IndexFont = FontSprite.FromData(GlFontFamily.Default, 10, FontStyle.Regular);
	}
}
