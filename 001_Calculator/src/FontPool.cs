/*
 * Holds one shared 14-point regular Droid font sprite for drawing text.
 */
using Bridezo.OpenGL;
using System.Drawing;

namespace Calculator
{
	public static class FontPool
	{
		public readonly static FontSprite MediumRegularFont = FontSprite.FromData (GlFontFamily.Droid, 14, FontStyle.Regular);
	}
}
