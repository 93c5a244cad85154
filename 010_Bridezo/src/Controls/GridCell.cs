/*
 * Holds a grid cell's placement (row, column, spans), start and stop delays, rotation angles,
 * alpha, resize mode and minimized flag as plain settable values. Only Alpha checks its input, and
 * it rejects anything outside 0 to 255 with ArgumentOutOfRangeException.
 */
using Bridezo.Animations;

namespace Bridezo.Controls
{
	public class GridCell
	{
		private int startDelay;
		public int StartDelay
		{
			get { return startDelay; }
			set { startDelay = value; }
		}

		private int stopDelay;
		public int StopDelay
		{
			get { return stopDelay; }
			set { stopDelay = value; }
		}

		private int row;
		public int Row
		{
			get { return row; }
			set { row = value; }
		}

		private int col;
		public int Col
		{
			get { return col; }
			set { col = value; }
		}

		private int rowSpan;
		public int RowSpan
		{
			get { return rowSpan; }
			set { rowSpan = value; }
		}

		private int colSpan;
		public int ColSpan
		{
			get { return colSpan; }
			set { colSpan = value; }
		}

		/// <summary>
		/// The parameterless constructor gives a 1x1 span with Resized mode; the positional one
		/// below sets only placement and spans and leaves the other fields at their initial values.
		/// </summary>
		public GridCell()
		{
			RowSpan = 1;
			ColSpan = 1;
			ResizeMode = Controls.CellResizeMode.Resized;
		}

		public GridCell( int row, int col, int rowSpan, int colSpan )
		{
			Row = row;
			Col = col;
			RowSpan = rowSpan;
			ColSpan = colSpan;
		}

		private float rotateX;
		public float RotateX
		{
			get { return rotateX; }
			set { rotateX = value; }
		}

		private float rotateY;
		public float RotateY
		{
			get { return rotateY; }
			set { rotateY = value; }
		}

		private float rotateZ;
		public float RotateZ
		{
			get { return rotateZ; }
			set { rotateZ = value; }
		}

		/// <summary>
		/// Starts at 255, the top of the range ValidateAlpha accepts.
		/// </summary>
		private int alpha = 255;
		public int Alpha
		{
			get { return alpha; }
			set 
			{ 
				ValidateAlpha( value );
				if( value != alpha )
				{
					alpha = value;
				}
			}
		}

		private CellResizeMode resizeMode;
		public CellResizeMode ResizeMode
		{
			get { return resizeMode; }
			set { resizeMode = value; }
		}

		private bool minimized;
		public bool Minimized
		{
			get { return minimized; }
			set { minimized = value; }
		}

		private static void ValidateAlpha( int value )
		{
			if( value < 0 || value > 255 )
				throw new System.ArgumentOutOfRangeException( "Alpha must be between 0 and 255." );
		}
	}
}
