using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Bridezo.Shapes;
using Bridezo.Windows;

namespace Bridezo.Controls
{
    /// <summary>
    /// Shows the selected one of its values in a box, as the item that GetVirtualItem makes for
    /// it. A tap drops the box down to all the values, ItemHeight high each, the selected one in
    /// the accent color; a tap on one of them selects it and folds the box up again.
    /// </summary>
    public class DropDownBox : CompositeControlBase
    {
        private readonly List<Control> rows = new List<Control>();
        private IList itemsSource;
        private int selectedItemIndex = -1;
        private bool isExpanded;
        private int lastTouchY;

        public event EventHandler<ItemEventArgs> GetVirtualItem;

        public DropDownBox()
        {
            ItemHeight = 64;
            Height = 64;
        }

        public int ItemHeight { get; set; }

        public IList ItemsSource
        {
            get { return itemsSource; }
            set
            {
                itemsSource = value;
                selectedItemIndex = -1;
                SelectedItemIndex = value != null && value.Count > 0 ? 0 : -1;
            }
        }

        public int SelectedItemIndex
        {
            get { return selectedItemIndex; }
            set
            {
                if ( selectedItemIndex == value )
                    return;
                selectedItemIndex = value;
                Fill();
            }
        }

        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                isExpanded = value;
                Fill();
            }
        }

        /// <summary>
        /// Makes the items the box shows, all of them while it is dropped down, and sizes it to them.
        /// </summary>
        private void Fill()
        {
            foreach ( Control row in rows )
            {
                Controls.Remove( row );
                row.Dispose();
            }
            rows.Clear();
            for ( int i = 0; itemsSource != null && i < itemsSource.Count; i++ )
            {
                if ( !isExpanded && i != selectedItemIndex )
                    continue;
                ItemEventArgs e = new ItemEventArgs( itemsSource[ i ] );
                if ( GetVirtualItem != null )
                    GetVirtualItem( this, e );
                Control row = e.Item ?? new TextItem( Convert.ToString( e.Value ) );
                if ( isExpanded && i == selectedItemIndex )
                    row.TextColor = PhoneColors.Accent;
                rows.Add( row );
                Controls.Add( row );
            }
            Height = Math.Max( 1, rows.Count ) * ItemHeight;
            if ( Parent != null )
                Parent.Invalidate( InvalidationFlag.Layout );
        }

        protected override Shape CreateDefaultChrome()
        {
            return new RectBorderShape();
        }

        protected override Rectangle GetLayoutArea( Control child, ref Rectangle bounds )
        {
            bounds = new Rectangle( 0, rows.IndexOf( child ) * ItemHeight, Width, ItemHeight );
            return bounds;
        }

        protected internal override void OnTouchDown( TouchEventArgs e )
        {
            lastTouchY = PointToClient( e.Position ).Y;
            base.OnTouchDown( e );
        }

        protected internal override void OnTap( TapEventArgs e )
        {
            if ( isExpanded && itemsSource != null && ItemHeight > 0 )
            {
                isExpanded = false;
                int index = Math.Min( lastTouchY / ItemHeight, itemsSource.Count - 1 );
                if ( index == selectedItemIndex )
                    Fill();
                else
                    SelectedItemIndex = index;
            }
            else if ( itemsSource != null && itemsSource.Count > 0 )
            {
                IsExpanded = true;
            }
            e.Handled = true;
            base.OnTap( e );
        }
    }
}
