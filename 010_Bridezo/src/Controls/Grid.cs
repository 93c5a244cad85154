/*
 * A panel that divides its client area into columns and rows, each as wide or high as its
 * share of the units; a control added for a cell takes the cell's rows and columns, less its
 * margin.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Bridezo.Controls
{
    public struct GridUnit
    {
        private readonly float value;

        public GridUnit( float value )
        {
            this.value = value;
        }

        internal float Value
        {
            get { return value; }
        }

        public static implicit operator GridUnit( float value )
        {
            return new GridUnit( value );
        }
    }

    public class GridDefinition
    {
        private readonly List<GridUnit> columns = new List<GridUnit>();
        private readonly List<GridUnit> rows = new List<GridUnit>();
        private readonly List<GridCell> cells = new List<GridCell>();

        public List<GridUnit> Columns { get { return columns; } }
        public List<GridUnit> Rows { get { return rows; } }
        public List<GridCell> Cells { get { return cells; } }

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
            float total = 0, before = 0;
            for ( int i = 0; i < units.Count; i++ )
            {
                if ( i < index )
                    before += units[ i ].Value;
                total += units[ i ].Value;
            }
            return total > 0 ? (int)( length * before / total ) : 0;
        }
    }

    public class Grid : CompositeControlBase
    {
        private GridDefinition definition = new GridDefinition();
        private readonly Dictionary<Control, int> cellIndex = new Dictionary<Control, int>();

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
            Controls.Add( control );
        }

        protected override Rectangle GetLayoutArea( Control child, ref Rectangle bounds )
        {
            int index;
            if ( !cellIndex.TryGetValue( child, out index ) || index >= definition.Cells.Count )
                return base.GetLayoutArea( child, ref bounds );
            Rectangle area = definition.GetCellBounds( definition.Cells[ index ], ClientBounds );
            bounds = new Rectangle( area.Location, area.Size );
            return area;
        }
    }
}
