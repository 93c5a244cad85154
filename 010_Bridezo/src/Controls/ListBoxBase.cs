/*
 * A list of items one under another, each as high as it is less its AnimatedOffset, which an
 * animation runs to open or close the gap for an item being inserted or removed.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using Bridezo.ComponentModel;

namespace Bridezo.Controls
{
    public enum ItemAnimationType
    {
        Insert
    }

    public class ListBoxBase : CompositeControlBase
    {
        private readonly ItemCollection items;

        public ListBoxBase()
        {
            items = new ItemCollection( this );
        }

        public ItemCollection Items
        {
            get { return items; }
        }

        protected override Rectangle GetLayoutArea( Control child, ref Rectangle bounds )
        {
            int top = 0;
            foreach ( ItemBase item in items )
            {
                if ( item == child )
                    break;
                top += item.Height + item.AnimatedOffset;
            }
            bounds = new Rectangle( 0, top, ClientBounds.Width, child.Height );
            return ClientBounds;
        }
    }

    public class ItemCollection : Collection<ItemBase>
    {
        private readonly ListBoxBase listBox;

        public event EventHandler<ItemListChangedEventArgs> ListChanged;

        internal ItemCollection( ListBoxBase listBox )
        {
            this.listBox = listBox;
        }

        protected override void InsertItem( int index, ItemBase item )
        {
            base.InsertItem( index, item );
            listBox.Controls.Add( item );
            OnListChanged( ItemListChangedType.ItemAdded, index, -1 );
        }

        protected override void RemoveItem( int index )
        {
            listBox.Controls.Remove( this[ index ] );
            base.RemoveItem( index );
            OnListChanged( ItemListChangedType.ItemDeleted, -1, index );
        }

        protected override void ClearItems()
        {
            foreach ( ItemBase item in this )
                listBox.Controls.Remove( item );
            base.ClearItems();
            OnListChanged( ItemListChangedType.Reset, -1, -1 );
        }

        private void OnListChanged( ItemListChangedType type, int newIndex, int oldIndex )
        {
            UpdateListBox();
            if ( ListChanged != null )
                ListChanged( this, new ItemListChangedEventArgs( type, newIndex, oldIndex ) );
        }

        /// <summary>
        /// Tells the list box that the item's height, or its animated offset, changed.
        /// </summary>
        public void ItemHeightChanged( ItemBase item )
        {
            item.Invalidate( InvalidationFlag.Size );
        }

        /// <summary>
        /// Lays the list box out again.
        /// </summary>
        public void UpdateListBox()
        {
            listBox.Invalidate( InvalidationFlag.Layout );
        }
    }

    public class ItemBase : CompositeControlBase
    {
        private int animatedOffset;

        /// <summary>
        /// Added to the item's height where the list places the items after it.
        /// </summary>
        public int AnimatedOffset
        {
            get { return animatedOffset; }
            set
            {
                animatedOffset = value;
                if ( Parent != null )
                    Parent.Invalidate( InvalidationFlag.Layout );
            }
        }

        /// <summary>
        /// Shows the item value of max of the way through its animation: it fades in with it.
        /// </summary>
        public virtual void SetAnimationState( ItemAnimationType type, int value, int max, ref Rectangle bounds )
        {
            Opacity = max > 0 ? 255 * value / max : 255;
        }
    }
}
