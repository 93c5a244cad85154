/*
 * A panel that divides its client area into columns and rows. A unit given as an integer is that
 * many pixels and one given as a float a weight: the weights share out what the pixel units leave,
 * and where there is no weight the pixel units share out the whole as weights. A control added for
 * a cell takes the cell's rows and columns, less its margin, at the cell's alpha (hidden at 0); a
 * side it had a length for when it was added keeps that length unless its margin stretches it. The
 * grid is laid out by its State, a definition with the same cells in other places, or by its
 * Definition.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Bridezo.Controls
{
    public struct GridUnit
    {
        private readonly float value;
        private readonly bool isPixels;

        public GridUnit( float value )
        {
            this.value = value;
            isPixels = false;
        }

        private GridUnit( int pixels )
        {
            value = pixels;
            isPixels = true;
        }

        internal float Value
        {
            get { return value; }
        }

        internal bool IsPixels
        {
            get { return isPixels; }
        }

        public static implicit operator GridUnit( float value )
        {
            return new GridUnit( value );
        }

        public static implicit operator GridUnit( int pixels )
        {
            return new GridUnit( pixels );
        }
    }

    public class GridUnitCollection : List<GridUnit>
    {
        public void AddRange( params GridUnit[] units )
        {
            base.AddRange( units );
        }
    }

    public class GridDefinition
    {
        private readonly GridUnitCollection columns = new GridUnitCollection();
        private readonly GridUnitCollection rows = new GridUnitCollection();
        private readonly List<GridCell> cells = new List<GridCell>();

        public GridUnitCollection Columns { get { return columns; } }
        public GridUnitCollection Rows { get { return rows; } }
        public List<GridCell> Cells { get { return cells; } }

        /// <summary>
        /// Adds a cell from that column and row over so many columns and rows.
        /// </summary>
        public GridCell CreateCell( int col, int row, int colSpan, int rowSpan )
        {
            GridCell cell = new GridCell( row, col, rowSpan, colSpan );
            cells.Add( cell );
            return cell;
        }

        /// <summary>
        /// Makes a cell for each row and column, row by row.
        /// </summary>
        public void CreateAutoCells()
        {
            cells.Clear();
            for ( int row = 0; row < rows.Count; row++ )
            {
                for ( int col = 0; col < columns.Count; col++ )
                    cells.Add( new GridCell( row, col, 1, 1 ) );
            }
        }

        internal Rectangle GetCellBounds( GridCell cell, Rectangle client )
        {
            int left = Position( columns, cell.Col, client.Width );
            int top = Position( rows, cell.Row, client.Height );
            return new Rectangle( client.X + left, client.Y + top,
                Position( columns, cell.Col + cell.ColSpan, client.Width ) - left,
                Position( rows, cell.Row + cell.RowSpan, client.Height ) - top );
        }

        /// <summary>
        /// Where the unit of that index begins, in a length shared out by the units.
        /// </summary>
        private static int Position( List<GridUnit> units, int index, int length )
        {
            float pixels = 0, weights = 0, pixelsBefore = 0, weightsBefore = 0;
            for ( int i = 0; i < units.Count; i++ )
            {
                float value = units[ i ].Value;
                if ( units[ i ].IsPixels )
                {
                    pixels += value;
                    pixelsBefore += i < index ? value : 0;
                }
                else
                {
                    weights += value;
                    weightsBefore += i < index ? value : 0;
                }
            }
            if ( weights > 0 )
                return (int)( pixelsBefore + Math.Max( 0, length - pixels ) * weightsBefore / weights );
            return pixels > 0 ? (int)( length * pixelsBefore / pixels ) : 0;
        }
    }

    public class Grid : CompositeControlBase
    {
        private GridDefinition definition = new GridDefinition();
        private GridDefinition state;
        private readonly Dictionary<Control, int> cellIndex = new Dictionary<Control, int>();
        private readonly Dictionary<Control, Size> ownSizes = new Dictionary<Control, Size>();
        private readonly GridControlCollection gridControls;

        public Grid()
        {
            gridControls = new GridControlCollection( this );
        }

        /// <summary>
        /// The children; Add takes the index of the cell a child goes in.
        /// </summary>
        public new GridControlCollection Controls
        {
            get { return gridControls; }
        }

        /// <summary>
        /// The definition the grid is laid out by now, unless none is set.
        /// </summary>
        public GridDefinition State
        {
            get { return state; }
            set
            {
                state = value;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        /// <summary>
        /// Goes to the state; the duration is not animated yet, so the grid takes it at once.
        /// </summary>
        public void ChangeState( GridDefinition newState, int duration )
        {
            State = newState;
        }

        public GridDefinition Definition
        {
            get { return definition; }
            set
            {
                definition = value;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        /// <summary>
        /// Adds the control in the cell of that index in the definition's cells.
        /// </summary>
        public void AddControl( int cell, Control control )
        {
            cellIndex[ control ] = cell;
            ownSizes[ control ] = control.Size;
            base.Controls.Add( control );
        }

        internal void ClearControls()
        {
            base.Controls.Clear();
        }

        protected override Rectangle GetLayoutArea( Control child, ref Rectangle bounds )
        {
            GridDefinition layout = state ?? definition;
            int index;
            if ( !cellIndex.TryGetValue( child, out index ) || index >= layout.Cells.Count )
                return base.GetLayoutArea( child, ref bounds );
            child.Opacity = layout.Cells[ index ].Alpha;
            child.Visible = child.Opacity > 0;
            Rectangle area = layout.GetCellBounds( layout.Cells[ index ], ClientBounds );
            Size own = ownSizes[ child ];
            bounds = new Rectangle( area.X, area.Y, own.Width > 0 ? own.Width : area.Width, own.Height > 0 ? own.Height : area.Height );
            return area;
        }
    }

    public class GridControlCollection
    {
        private readonly Grid grid;

        internal GridControlCollection( Grid grid )
        {
            this.grid = grid;
        }

        public void Add( int cell, Control control )
        {
            grid.AddControl( cell, control );
        }

        public void Clear()
        {
            grid.ClearControls();
        }
    }
}
