/*
 * Builds flat per-vertex color arrays for gradient quads. Each entry is passed through
 * ColorUtil.AlphaSwapBRColor with the given alpha and packed with ToArgb. GetColors picks a
 * four-color set by render style and throws NotSupportedException for any other style.
 * Create4QuadArray emits 16 entries: colors 0,0,1,1 twice, then 2,2,3,3 twice. Create6QuadArray
 * starts from chrome colors and adds two interpolated bands, for 24 entries.
 */
using System;
using System.Drawing;

using Bridezo.Utils;

namespace Bridezo.Shapes
{
	public static class ColorArrays
	{
		public static int[] Create4QuadArray( Color color, int alpha, RenderStyle style )
		{
			Color[] colors = GetColors( style, color );
			return new int[]
			{
				ColorUtil.AlphaSwapBRColor( colors[0], alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( colors[0], alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( colors[1], alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( colors[1], alpha ).ToArgb(), 

				ColorUtil.AlphaSwapBRColor( colors[0], alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( colors[0], alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( colors[1], alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( colors[1], alpha ).ToArgb(), 
				
				ColorUtil.AlphaSwapBRColor( colors[2], alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( colors[2], alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( colors[3], alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( colors[3], alpha ).ToArgb(), 

				ColorUtil.AlphaSwapBRColor( colors[2], alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( colors[2], alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( colors[3], alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( colors[3], alpha ).ToArgb()
			};
		}

		public static Color[] GetColors( RenderStyle style, Color color )
		{
			switch( style )
			{
				case RenderStyle.Plastic:
					return ColorUtil.CreatePlasticColors( color );

				case RenderStyle.FlatChrome:
					return ColorUtil.CreateFlatChromeColors( color );

				case RenderStyle.Gradiented:
					return ColorUtil.CreateGradientColors( color );

				default:
					throw new NotSupportedException();
			}
		}

		public static int[] Create6QuadArray( Color color, int alpha, OpenGL.Texture texture, int height )
		{
			Color[] colorDef = ColorUtil.CreateChromeColors( color );
			// A height of 0 becomes int.MaxValue so the division below cannot divide by zero, and
			// the weight comes out 0 for ordinary texture heights.
			int storedHeight = height;

			if( storedHeight == 0 )
				storedHeight = int.MaxValue;

			// Weight is the texture's storage height as a fraction of the given height on a 0-256
			// scale, or 128 with no texture; storage height 32 and height 64 give 128. It is the
			// blend amount passed to ColorUtil.InterpolateColor.
			int weight = ( null != texture ) ? ( 256 * texture.StorageSize.Height / storedHeight ) : 128;

			Color lerp1 = ColorUtil.InterpolateColor( colorDef[0], colorDef[1], weight );
			// The arguments run colorDef[3] then colorDef[2], the reverse order of the first
			// band's colorDef[0] then colorDef[1].
			Color lerp2 = ColorUtil.InterpolateColor( colorDef[3], colorDef[2], weight );
			// Six groups of four: colorDef[0], lerp1, colorDef[1], colorDef[2], lerp2,
			// colorDef[3].
			return new int[]
			{ 
				ColorUtil.AlphaSwapBRColor( colorDef[0], alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( colorDef[0], alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( colorDef[0], alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( colorDef[0], alpha ).ToArgb(), 

				ColorUtil.AlphaSwapBRColor( lerp1, alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( lerp1, alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( lerp1, alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( lerp1, alpha ).ToArgb(), 

				ColorUtil.AlphaSwapBRColor( colorDef[1], alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( colorDef[1], alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( colorDef[1], alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( colorDef[1], alpha ).ToArgb(), 
				
				ColorUtil.AlphaSwapBRColor( colorDef[2], alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( colorDef[2], alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( colorDef[2], alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( colorDef[2], alpha ).ToArgb(), 

				ColorUtil.AlphaSwapBRColor( lerp2, alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( lerp2, alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( lerp2, alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( lerp2, alpha ).ToArgb(), 

				ColorUtil.AlphaSwapBRColor( colorDef[3], alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( colorDef[3], alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( colorDef[3], alpha ).ToArgb(), 
				ColorUtil.AlphaSwapBRColor( colorDef[3], alpha ).ToArgb(), 
			};
		}
	}
}
