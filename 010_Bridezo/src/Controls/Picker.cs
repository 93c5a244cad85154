/*
 * Keeps a control only for each row that shows and files it in rows under its place relative to
 * the selected value. Each layout finds the rows between the top and bottom edges, releases the
 * others and asks GetVirtualItem for the missing ones. GetLayoutArea then places each control by
 * its row. A drag only moves offset. The end of a drag turns offset into a new selection and sets
 * offset back to 0. Since rows are keyed relative to the selection, any change of
 * SelectedItemIndex or ItemsSource releases every row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Bridezo.Shapes;

namespace Bridezo.Controls
{
    /// <summary>
    /// Picker tells only All apart: in any other mode each row's control gets a zero margin.
    /// </summary>
    public enum PickerMode
    {
        Vertical,
        Stretched,
        All
    }

    /// <summary>
    /// Asks for the control that shows the value; a handler sets Container.
    /// </summary>
    public class PickerItemEventArgs : EventArgs
    {
        public PickerItemEventArgs( object value )
        {
            Value = value;
        }

        public object Value { get; private set; }
        /// <summary>
        /// When no handler sets it, the picker shows a Label with Convert.ToString( Value ).
        /// </summary>
        public Control Container { get; set; }
    }

    /// <summary>
    /// Shows the selected one of its values, as GetVirtualItem makes it, with the values before and
    /// after it above and below it, ItemHeight high each, around again when the picker is cyclic; a
    /// vertical drag turns them and the value that stops in the middle, under the Lens, is
    /// selected, and a tap selects the value tapped. Outside the All mode the values fill the
    /// picker's width, with no margin. An item that no longer shows is released to its pool.
    /// </summary>
    public class Picker : CompositeControlBase
    {
        /// <summary>
        /// Key 0 is the selected value's row, -1 the one above it, 1 the one below.
        /// </summary>
        private readonly Dictionary<int, Control> rows = new Dictionary<int, Control>();
        private IList itemsSource;
        /// <summary>
        /// While it is -1, no row is made and taps and drags select nothing.
        /// </summary>
        private int selectedItemIndex = -1;
        private int itemHeight = 64;
        /// <summary>
        /// How far the current drag has moved the rows down, in pixels; 0 when no drag is under
        /// way.
        /// </summary>
        private int offset;
        private Shape lens;

        public event EventHandler<PickerItemEventArgs> GetVirtualItem;
        public event EventHandler SelectedItemChanged;

        public Picker()
        {
            ControlFlags |= ControlFlags.CanPan;
        }

        public PickerMode Mode { get; set; }
        public bool IsCyclic { get; set; }

        public int ItemHeight
        {
            get { return itemHeight; }
            set
            {
                itemHeight = value;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        /// <summary>
        /// The shape that marks the selected value, behind it.
        /// </summary>
        public Shape Lens
        {
            get { return lens; }
            set
            {
                if ( lens != null )
                    Shapes.Remove( lens );
                lens = value;
                if ( value != null )
                    Shapes.AddLast( value );
                Invalidate( InvalidationFlag.Layout );
            }
        }

        public IList ItemsSource
        {
            get { return itemsSource; }
            set
            {
                ReleaseRows();
                itemsSource = value;
                int index = selectedItemIndex;
                selectedItemIndex = -1;
                // Keeps the old index but pulls it into the new list: index 7 with 5 values gives
                // 4, and -1 with any values gives 0. Null or empty gives -1. Setting the field to
                // -1 first makes the setter see a change, so SelectedItemChanged is raised even
                // when the index stays the same.
                SelectedItemIndex = value == null || value.Count == 0 ? -1 : Math.Max( 0, Math.Min( index, value.Count - 1 ) );
            }
        }

        public int SelectedItemIndex
        {
            get { return selectedItemIndex; }
            set
            {
                // Only indexes past the end are pulled back, e.g. 9 with 5 values becomes 4.
                if ( itemsSource != null && value >= itemsSource.Count )
                    value = itemsSource.Count - 1;
                if ( selectedItemIndex == value )
                    return;
                selectedItemIndex = value;
                ReleaseRows();
                Invalidate( InvalidationFlag.Layout );
                if ( SelectedItemChanged != null )
                    SelectedItemChanged( this, EventArgs.Empty );
            }
        }

        private int Count
        {
            get { return itemsSource == null ? 0 : itemsSource.Count; }
        }

        /// <summary>
        /// The top of the selected value's row.
        /// </summary>
        private int SelectedTop
        {
            // Height 320 and ItemHeight 64 give 128 while no drag moves the rows.
            get { return ( Height - itemHeight ) / 2 + offset; }
        }

        /// <summary>
        /// The index of the value that many rows from the selected one, or -1 when there is none.
        /// </summary>
        private int IndexAt( int row )
        {
            int index = selectedItemIndex + row;
            if ( IsCyclic && Count > 0 )
                return ( index % Count + Count ) % Count;
            return index >= 0 && index < Count ? index : -1;
        }

        private void ReleaseRows()
        {
            // Copies the keys, because ReleaseRow removes from rows while they are enumerated.
            foreach ( int row in new List<int>( rows.Keys ) )
                ReleaseRow( row );
        }

        private void ReleaseRow( int row )
        {
            Control control = rows[ row ];
            rows.Remove( row );
            Controls.Remove( control );
            Item item = control as Item;
            if ( item != null )
                item.Release();
            else
                control.Dispose();
        }

        protected override void OnLayout()
        {
            int first = 0, last = 0;
            if ( itemHeight > 0 && selectedItemIndex >= 0 )
            {
                first = -( SelectedTop + itemHeight - 1 ) / itemHeight;
                // With SelectedTop 128, ItemHeight 64 and Height 320, first = -(191/64) = -2 and
                // last = 191/64 = 2, so rows -2 to 2 show.
                last = ( Height - SelectedTop - 1 ) / itemHeight;
            }
            foreach ( int row in new List<int>( rows.Keys ) )
            {
                if ( row < first || row > last )
                    ReleaseRow( row );
            }
            for ( int row = first; row <= last && selectedItemIndex >= 0; row++ )
            {
                int index = IndexAt( row );
                // Out of range rows of a non-cyclic picker have no value, and rows already made
                // are kept.
                if ( index < 0 || rows.ContainsKey( row ) )
                    continue;
                PickerItemEventArgs e = new PickerItemEventArgs( itemsSource[ index ] );
                if ( GetVirtualItem != null )
                    GetVirtualItem( this, e );
                Control control = e.Container ?? new Label( Convert.ToString( e.Value ) );
                if ( Mode != PickerMode.All )
                    control.Margin = Margin.Zero;
                // A control without a text color of its own takes the picker's.
                if ( control.TextColor.IsEmpty )
                    control.TextColor = TextColor;
                rows[ row ] = control;
                Controls.Add( control );
            }
            if ( lens != null )
                lens.Bounds = new Rectangle( 0, ( Height - itemHeight ) / 2, Width, itemHeight );
            base.OnLayout();
        }

        protected override Rectangle GetLayoutArea( Control child, ref Rectangle bounds )
        {
            foreach ( KeyValuePair<int, Control> row in rows )
            {
                if ( row.Value == child )
                    bounds = new Rectangle( 0, SelectedTop + row.Key * itemHeight, Width, itemHeight );
            }
            return bounds;
        }

        private int lastTouchY;

        protected internal override void OnTouchDown( TouchEventArgs e )
        {
            // Kept in client coordinates, for OnTap to find the row tapped.
            lastTouchY = PointToClient( e.Position ).Y;
            base.OnTouchDown( e );
        }

        protected internal override void OnTap( TapEventArgs e )
        {
            if ( Count > 0 )
            {
                // Floor sends points above the selected row to negative rows: y 100 with
                // SelectedTop 128 gives -0.44, so row -1.
                int row = (int)Math.Floor( ( lastTouchY - SelectedTop ) / (float)itemHeight );
                if ( IndexAt( row ) >= 0 )
                    SelectedItemIndex = IndexAt( row );
            }
            e.Handled = true;
            base.OnTap( e );
        }

        protected internal override void OnBeginPan( PanEventArgs e )
        {
            if ( !e.HorizontalMotion && Count > 0 )
            {
                e.Handled = true;
                // Starting the pan at zero makes e.Value.Y in OnPan the drag's distance.
                e.Value = Point.Empty;
            }
        }

        protected internal override void OnPan( PanEventArgs e )
        {
            offset = e.Value.Y;
            if ( !IsCyclic )
                offset = Math.Max( -( Count - 1 - selectedItemIndex ) * itemHeight - itemHeight / 2, Math.Min( selectedItemIndex * itemHeight + itemHeight / 2, offset ) );
            Invalidate( InvalidationFlag.Layout );
            e.Handled = true;
        }

        /// <summary>
        /// Selects the value that the drag left in the middle.
        /// </summary>
        protected internal override void OnEndPan( EventArgs e )
        {
            // Rows moved up bring later values to the middle: offset -100 with ItemHeight 64 gives
            // row 2.
            int row = (int)Math.Round( -offset / (float)itemHeight );
            offset = 0;
            int index = IndexAt( row );
            if ( index >= 0 )
                SelectedItemIndex = index;
            // Lays the rows out again even when the selection stays, so they snap back to rest.
            Invalidate( InvalidationFlag.Layout );
        }
    }
}
