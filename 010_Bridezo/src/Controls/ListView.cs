/*
 * A list of items, one under another, made for the values of its ItemsSource through
 * GetVirtualItem (a TextItem of the value's text when no handler gives one). The user pans it up
 * and down; YOffset is how far it is scrolled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Bridezo.Controls
{
    public class ListView : CompositeControlBase
    {
        private readonly List<Item> items = new List<Item>();
        private IList itemsSource;
        private int yOffset;
        private int layoutTop;
        private int totalHeight;
        private int selectedItemIndex = -1;
        private int pendingIndex = -1;

        public event EventHandler<ItemEventArgs> GetVirtualItem;

        public ListView()
        {
            ControlFlags |= ControlFlags.CanPan;
            IsFocusable = false;
        }

        public IList ItemsSource
        {
            get { return itemsSource; }
            set
            {
                itemsSource = value;
                CreateItems();
            }
        }

        public IList<Item> Items
        {
            get { return items.AsReadOnly(); }
        }

        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// The height of every item; 0 leaves each item its own.
        /// </summary>
        public int ItemHeight { get; set; }

        public bool KeepItems { get; set; }

        /// <summary>
        /// Whether a controller shows the header of a group that has no values.
        /// </summary>
        public bool AlwaysShowGroupHeader { get; set; }

        /// <summary>
        /// The margin of each item in the list.
        /// </summary>
        public Margin ContainerMargin { get; set; }

        /// <summary>
        /// Whether the items squeeze together when the list is pulled past its end; they don't here.
        /// </summary>
        public bool Squeeze { get; set; }
        public bool Multiselect { get; set; }

        public int YOffset
        {
            get { return yOffset; }
            set
            {
                yOffset = Math.Max( 0, value );
                Invalidate( InvalidationFlag.Layout );
            }
        }

        public int SelectedItemIndex
        {
            get { return selectedItemIndex; }
            set
            {
                selectedItemIndex = value;
                for ( int i = 0; i < items.Count; i++ )
                    items[ i ].IsSelected = i == value || ( Multiselect && items[ i ].IsSelected );
            }
        }

        private void CreateItems()
        {
            foreach ( Item item in items )
            {
                Controls.Remove( item );
                item.Host = null;
                item.Dispose();
            }
            items.Clear();
            if ( itemsSource != null )
            {
                // a group is its header, then its values
                List<object> values = new List<object>();
                foreach ( object value in itemsSource )
                {
                    values.Add( value );
                    if ( value is ListViewGroup )
                        values.AddRange( ( (ListViewGroup)value ).Values );
                }
                foreach ( object value in values )
                {
                    ItemEventArgs e = new ItemEventArgs( value );
                    if ( GetVirtualItem != null )
                        GetVirtualItem( this, e );
                    Item item = e.Item as Item ?? new TextItem( Convert.ToString( value ) );
                    item.DataValue = value;
                    item.Host = this;
                    items.Add( item );
                    Controls.Add( item );
                }
            }
            Invalidate( InvalidationFlag.Layout );
        }

        private int GetItemHeight( Control item )
        {
            return ( ItemHeight > 0 ? ItemHeight : item.Height ) + item.Margin.Height;
        }

        /// <summary>
        /// Scrolls the list until the item of the index can be seen.
        /// </summary>
        public void BringItemIntoView( int index, bool animated )
        {
            if ( Height == 0 )
            {
                // not laid out yet: done at the layout
                pendingIndex = index;
                return;
            }
            int top = 0;
            for ( int i = 0; i < index && i < items.Count; i++ )
                top += GetItemHeight( items[ i ] );
            if ( index < 0 || index >= items.Count )
                return;
            int bottom = top + GetItemHeight( items[ index ] );
            if ( top < yOffset )
                YOffset = top;
            else if ( bottom > yOffset + Height )
                YOffset = bottom - Height;
        }

        protected override void OnLayout()
        {
            totalHeight = 0;
            foreach ( Item item in items )
            {
                // the styled margins count in the heights that bring an item into view
                item.ApplyStyleOnce();
                totalHeight += GetItemHeight( item );
            }
            if ( pendingIndex >= 0 && Height > 0 )
            {
                BringItemIntoView( pendingIndex, false );
                pendingIndex = -1;
            }
            yOffset = Math.Min( yOffset, Math.Max( 0, totalHeight - Height ) );
            layoutTop = -yOffset;
            base.OnLayout();
        }

        protected override Rectangle GetLayoutArea( Control child, ref Rectangle bounds )
        {
            Item item = child as Item;
            if ( item == null || !items.Contains( item ) )
                return base.GetLayoutArea( child, ref bounds );
            int height = GetItemHeight( item );
            bounds = ContainerMargin.LayoutChild( new Rectangle( 0, layoutTop, ClientBounds.Width, height ) );
            layoutTop += height;
            return bounds;
        }

        protected internal override void OnBeginPan( PanEventArgs e )
        {
            if ( !e.HorizontalMotion )
            {
                e.Handled = true;
                e.Value = new Point( 0, -yOffset );
            }
        }

        protected internal override void OnPan( PanEventArgs e )
        {
            YOffset = Math.Min( -e.Value.Y, Math.Max( 0, totalHeight - Height ) );
            e.Handled = true;
        }
    }
}
