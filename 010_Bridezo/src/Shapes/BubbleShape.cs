/*
 * Draws a speech-bubble shape as a row of one to ten tiles with an optional arrow above or below,
 * all built from BackgroundShape children. Setters call Invalidate on change, and style or
 * tile-count changes also drop the tiles so the next CreateElements rebuilds them. CreateElements
 * sizes and colors the tiles and the arrow and preloads them. Render draws the tiles and the
 * visible arrow, then, when a tile is selected, draws them again in SelectedColor with a scissor
 * box limited to that tile's columns.
 */
using Bridezo.Interfaces;
using System.Drawing;
using Bridezo.OpenGL;
using System;
using Bridezo.OpenGL.Native;
using Bridezo.Utils;
using Bridezo.Images;
using Bridezo.Core;

namespace Bridezo.Shapes
{
	public class BubbleShape : Shape, IColor, IBubble
	{
		/// <summary>
		/// Amount by which the arrow overlaps the tile area; it is subtracted from the arrow height
		/// when computing the tile area's top and height.
		/// </summary>
		private const int arrowOverlapAtTop = 3;

		private int numTiles = 1;
		private System.Drawing.Color color;
		private System.Drawing.Color selectedColor;
		private RenderStyle renderStyle = RenderStyle.Plastic;
		private Placement arrowPlacement;
		private int arrowOffset;

		private BackgroundShape[] tileShapes;
		private BackgroundShape arrowShape;

		public BubbleShape()
		{
			this.arrowShape = new BackgroundShape() 
			{ 
				Texture = SysImages.BubbleArrow, 
				Style = RenderStyle.Simple,
				Size = SysImages.BubbleArrow.Size
			};
		}

		public override void Dispose()
		{
			DisposeTiles();
			arrowShape.Dispose();
			base.Dispose();
		}

		public RenderStyle RenderStyle
		{
			get { return renderStyle; }
			set 
			{
				renderStyle = value;
				DisposeTiles();
				Invalidate();
			}
		}

		public int TileCount
		{
			get { return numTiles; }
			set 
			{
				// Clamped to 1..10: 0 becomes 1 and 12 becomes 10.
				if( value < 1 )
					value = 1;
				else if( value > 10 )
					value = 10;

				if( numTiles != value )
				{
					numTiles = value;
					DisposeTiles();
					Invalidate();
				}
			}
		}

		private int selectedTile = -1;
		public int SelectedTile
		{
			get { return selectedTile; }
			set 
			{
				if( selectedTile != value )
				{
					selectedTile = value;
					Invalidate();
				}
			}
		}

		public System.Drawing.Color SelectedColor
		{
			get { return selectedColor; }
			set 
			{
				if( selectedColor != value )
				{
					selectedColor = value;
					Invalidate();
				}
			}
		}

		public Placement ArrowPlacement
		{
			get { return arrowPlacement; }
			set 
			{
				if( arrowPlacement != value )
				{
					// Left and Right throw NotSupportedException before the field is written, so
					// the previous placement stays.
					CheckArrowLocation( value );
					arrowPlacement = value; 
					Invalidate();
				}
			}
		}

		public int ArrowOffset
		{
			get { return arrowOffset; }
			set 
			{
				if( arrowOffset != value )
				{
					arrowOffset = value; 
					Invalidate();
				}
			}
		}

		public override System.Drawing.Color Color
		{
			get { return color; }
			set 
			{
				if( color != value )
				{
					color = value; 
					Invalidate();
				}
			}
		}

		private static void CheckArrowLocation( Placement value )
		{
			switch( value )
			{
				case Placement.Top:
				case Placement.Bottom:
				case Placement.Hide:
					return;

				case Placement.Left:
				case Placement.Right:
					throw new NotSupportedException();
			}
		}

		public int ArrowSize
		{
			get
			{
				return arrowShape.Height;
			}
		}

		private void CreateTiles()
		{
			// Builds tiles only when none exist; DisposeTiles sets the array to null, which forces
			// a rebuild with the current count and style.
			if( null == tileShapes )
			{
				tileShapes = new BackgroundShape[ this.numTiles ];
				for( int i = 0; i < numTiles; i++ )
				{
					tileShapes[ i ] = new BackgroundShape()
					{
						Texture = GetTileTexture( i ),
						Style = this.RenderStyle
					};
				}
			}
		}

		private Texture GetTileTexture( int index )
		{
			// A single tile uses the texture rounded at both ends; with several tiles the first
			// and last get the left- and right-rounded textures and the middle ones the unrounded
			// texture.
			if( numTiles == 1 )
				return SysImages.Rounded;
			else if( index == 0 )
				return SysImages.LeftRounded;
			else if( index == numTiles - 1 )
				return SysImages.RightRounded;
			else
				return SysImages.NotRounded;
		}

		private void DisposeTiles()
		{
			if( null != tileShapes )
			{
				foreach( BackgroundShape shape in tileShapes )
					shape.Dispose();
			}
			tileShapes = null;
		}

		public Rectangle GetTilesRect()
		{
			int left = Location.X;
			int top = Location.Y + ( ArrowPlacement == Placement.Top ? arrowShape.Height - arrowOverlapAtTop : 0 );
			int width = GetWidth();
			int height = GetHeight();
			return new Rectangle( left, top, width, height );
		}

		public Rectangle GetTileRect( int index )
		{
			int left = Location.X;
			int top = Location.Y + ( ArrowPlacement == Placement.Top ? arrowShape.Height - arrowOverlapAtTop : 0 );
			int width = GetWidth();
			// Example: width 100 and 3 tiles give tileWidth 33. Tiles 0 and 1 start at 0 and 33
			// with width 34, so they overlap their neighbor by one, and tile 2 starts at 66 and
			// takes the remaining 34.
			int tileWidth = width / numTiles;
			int height = GetHeight();
			left += index * tileWidth;

			if( index == numTiles - 1 )
				tileWidth = width - index * tileWidth;
			else
				tileWidth ++;

			return new Rectangle( left, top, tileWidth, height );
		}

		private int GetWidth()
		{
			switch( ArrowPlacement )
			{
				case Placement.Left:
				case Placement.Right:
					return Width - arrowShape.Width + arrowOverlapAtTop;

				default:
					return Width;
			}
		}

		private int GetHeight()
		{
			switch( ArrowPlacement )
			{
				case Placement.Bottom:
				case Placement.Top:
					// Takes away the arrow's height but adds back the overlap, so the tiles extend
					// under the arrow's base.
					return Height - arrowShape.Height + arrowOverlapAtTop;

				default:
					return Height;
			}
		}

		protected override void CreateElements( )
		{
			base.CreateElements();
			CreateTiles( );

			int width = Width;
			int height = Height - arrowShape.Height;
			int arrowY = ArrowPlacement == Placement.Top ? 0 : height;

			switch( ArrowPlacement )
			{
				case Placement.Top:
					// A 180-degree rotation about Z flips the arrow texture when the arrow is
					// placed on top; Hide leaves the transformations as they were.
					arrowShape.Transformations = arrowTopTransformation;
					break;

				case Placement.Hide:
					break;

				default:
					arrowShape.Transformations = null;
					break;
			}

			arrowShape.Color = GetArrowColor( color );
			arrowShape.Visible = ArrowPlacement != Placement.Hide;

			int left = Location.X;
			int top = Location.Y + arrowY;

			// Centered over the full width, then shifted sideways by ArrowOffset.
			arrowShape.Location = new Point( left + ( width - arrowShape.Width ) / 2 + ArrowOffset, top );

			int index = 0;

			foreach( BackgroundShape shape in tileShapes )
			{
				shape.Color = this.color;
				shape.Bounds = GetTileRect( index++ );
				shape.PreLoad();
			}

			arrowShape.PreLoad();
		}

		private static readonly Transformation[] arrowTopTransformation = new Transformation[] 
		{
			new RotateTransform()
			{
				Axis = RotateAxis.ZAxis,
				 Angle = 180f
			}
		};

		private Color GetArrowColor( Color color )
		{
			// Edged and Simple styles use the plain color. Other styles take one entry of the
			// style's four-color set from ColorArrays.GetColors: index 0 for Top, 3 for Bottom and
			// 2 otherwise. GetColors throws for styles it does not handle.
			if( RenderStyle == RenderStyle.Edged || RenderStyle == RenderStyle.Simple )
				return color;

			Color[] colors = ColorArrays.GetColors( this.RenderStyle, color );

			switch( ArrowPlacement )
			{
				case Placement.Top:
					return colors[0];

				case Placement.Bottom:
					return colors[3];

				default:
					return colors[2];
			}
		}




		public override void Render( Renderer renderer )
		{
			RenderShapes( renderer );

			if( SelectedTile >= 0 )
			{
				RenderShapesSelected( renderer );
			}
		}

		private void RenderShapesSelected( Renderer renderer )
		{
			// The scissor box is in renderer space, so the tile's X and width are scaled by ScaleX
			// and rounded, then offset by the current box's X and given its full height; the
			// original box is restored at the end.
			Rectangle rect = renderer.ScissorBox;
			Rectangle select = GetTileRect( SelectedTile );
			float scale = renderer.ScaleX;

			select.X = (int)( select.X * scale + 0.5f );
			select.Width = (int)( select.Width * scale + 0.5f );

			select.X += rect.X;
			select.Y = rect.Y;
			select.Height = rect.Height;

			renderer.ScissorBox = select;

			// Multiplying the two opacities and shifting by 8 keeps the result near a 0-255 scale:
			// 255 and 128 give 32640 >> 8 = 127.
			int opacity = (Opacity * renderer.Alpha) >> 8;

			foreach( BackgroundShape shape in tileShapes )
			{
				// Each tile is recolored, drawn, then set back to its normal color and preloaded
				// again, so the next plain render shows the normal color.
				shape.Color = SelectedColor;
				shape.PreLoad();
				renderer.RenderShape( shape, opacity );
				shape.Color = color;
				shape.PreLoad();
			}

			if( arrowShape.Visible )
			{
				arrowShape.Color = GetArrowColor( SelectedColor );
				arrowShape.PreLoad();
				renderer.RenderShape( arrowShape, opacity );
				arrowShape.Color = GetArrowColor( color );
				arrowShape.PreLoad();
			}

			renderer.ScissorBox = rect;
		}

		private void RenderShapes( Renderer renderer )
		{
			int opacity = ( Opacity * renderer.Alpha ) >> 8;
			foreach( BackgroundShape shape in tileShapes ) 
			{
				renderer.RenderShape( shape, opacity );
			}

			if( arrowShape.Visible )
			{
				renderer.RenderShape( arrowShape, opacity );			
			}
		}
	}
}
