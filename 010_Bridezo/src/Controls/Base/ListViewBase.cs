/*
 * A list of items one under another that a vertical pan scrolls. Only the items in view are
 * among its controls, and an item is made only when it comes into view: an index the collection
 * holds no item for is asked of LoadItem, and counts ItemHeight until then. An item that shows a
 * lens (ILensItem) opens its lens item under it when it is selected.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Bridezo.Controls.Interfaces;

namespace Bridezo.Controls.Base
{
    public class ListViewBase : CompositeControlBase
    {
        private readonly ListViewItemCollection items;
        private int offset;
        private int panOffset;
        private int contentHeight;
        private ListViewItem selected;
        private ItemBase lens;
        private ILensItem lensOwner;

        public ListViewBase()
        {
            items = new ListViewItemCollection( this );
            ItemHeight = 64;
            ControlFlags |= ControlFlags.CanPan;
            TextColor = Color.Black;
        }

        public ListViewItemCollection Items
        {
            get { return items; }
        }

        /// <summary>
        /// The height of an item not yet made, and of one that has none.
        /// </summary>
        public int ItemHeight { get; set; }

        /// <summary>
        /// The tree view item whose children the list shows, if any.
        /// </summary>
        internal TreeViewItem Node { get; set; }

        /// <summary>
        /// Makes the item at the index; the collection keeps it.
        /// </summary>
        protected internal virtual ItemBase LoadItem( int index )
        {
            return Node != null ? Node.LoadItem( index ) : null;
        }

        /// <summary>
        /// Selects the item and, when it has a lens, opens the lens under it in place of the one
        /// open before.
        /// </summary>
        public void Select( ListViewItem item )
        {
            if ( selected != null && selected != item )
                selected.IsSelected = false;
            selected = item;
            item.IsSelected = true;
            ILensItem lensed = item as ILensItem;
            if ( lensed == null || item == lens || lensed.LensItem == lens )
                return;
            if ( lens != null )
            {
                int index = items.IndexOf( lens );
                if ( index >= 0 )
                    items.RemoveAt( index );
                lensOwner.RemovedFromLens();
            }
            lensOwner = lensed;
            lens = lensed.LensItem;
            lens.Height = item.Height * 2;
            if ( lens.Background == null )
                lens.Background = new Shapes.LensShape();
            items.Insert( items.IndexOf( item ) + 1, lens );
            lensed.AddedToLens();
        }

        protected override void OnLayout()
        {
            base.OnLayout();
            int y = -offset;
            for ( int i = 0; i < items.Count; i++ )
            {
                ItemBase item = items.GetLoaded( i );
                int height = item != null ? item.Height : ItemHeight;
                bool inView = y + height > 0 && y < Height;
                if ( inView && item == null )
                {
                    item = items[ i ];
                    if ( item != null )
                        height = item.Height;
                }
                if ( item != null )
                {
                    if ( inView )
                    {
                        if ( item.Parent != this )
                            VisibleControls.Add( item );
                        item.Bounds = new Rectangle( 0, y, Width, height );
                    }
                    else
                    {
                        VisibleControls.Remove( item );
                    }
                }
                y += height;
            }
            contentHeight = y + offset;
        }

        protected internal override void OnBeginPan( PanEventArgs e )
        {
            e.Handled = true;
            panOffset = offset;
            e.Value = Point.Empty;
        }

        protected internal override void OnPan( PanEventArgs e )
        {
            offset = System.Math.Max( 0, System.Math.Min( panOffset - e.Value.Y, contentHeight - Height ) );
            Invalidate( InvalidationFlag.Layout );
        }
    }

    /// <summary>
    /// The items of a list view by index; an index may hold no item yet.
    /// </summary>
    public class ListViewItemCollection : IEnumerable<ItemBase>
    {
        private readonly ListViewBase owner;
        private readonly List<ItemBase> items = new List<ItemBase>();

        internal ListViewItemCollection( ListViewBase owner )
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// The item at the index, made by the list if there is none yet. Setting an index past
        /// the end makes the collection that long.
        /// </summary>
        public ItemBase this[ int index ]
        {
            get
            {
                if ( items[ index ] == null )
                {
                    ItemBase item = owner.LoadItem( index );
                    if ( item != null )
                        Set( index, item );
                }
                return items[ index ];
            }
            set
            {
                while ( items.Count <= index )
                    items.Add( null );
                Set( index, value );
            }
        }

        private void Set( int index, ItemBase item )
        {
            if ( items[ index ] != null )
                owner.VisibleControls.Remove( items[ index ] );
            items[ index ] = item;
            Attach( item );
        }

        private void Attach( ItemBase item )
        {
            ListViewItem listItem = item as ListViewItem;
            if ( listItem != null )
                listItem.ListView = owner;
            if ( item != null && item.Height == 0 )
                item.Height = owner.ItemHeight;
            owner.Invalidate( InvalidationFlag.Layout );
        }

        internal ItemBase GetLoaded( int index )
        {
            return items[ index ];
        }

        public void Add( ItemBase item )
        {
            Insert( items.Count, item );
        }

        public void Insert( int index, ItemBase item )
        {
            items.Insert( index, item );
            Attach( item );
        }

        public int IndexOf( ItemBase item )
        {
            return items.IndexOf( item );
        }

        public bool Remove( ItemBase item )
        {
            int index = items.IndexOf( item );
            if ( index >= 0 )
                RemoveAt( index );
            return index >= 0;
        }

        public void RemoveAt( int index )
        {
            ItemBase item = items[ index ];
            items.RemoveAt( index );
            if ( item != null )
            {
                owner.VisibleControls.Remove( item );
                ListViewItem listItem = item as ListViewItem;
                if ( listItem != null )
                    listItem.OnDetach( index );
            }
            owner.Invalidate( InvalidationFlag.Layout );
        }

        public void Clear()
        {
            foreach ( ItemBase item in items )
            {
                if ( item != null )
                    owner.VisibleControls.Remove( item );
            }
            items.Clear();
            owner.Invalidate( InvalidationFlag.Layout );
        }

        /// <summary>
        /// Makes the collection that long; the new indexes hold no item yet.
        /// </summary>
        public void SetCount( int count )
        {
            while ( items.Count < count )
                items.Add( null );
        }

        /// <summary>
        /// The items made so far.
        /// </summary>
        public IEnumerable<Control> GetAvailableItems()
        {
            foreach ( ItemBase item in items.ToArray() )
            {
                if ( item != null )
                    yield return item;
            }
        }

        public IEnumerator<ItemBase> GetEnumerator()
        {
            return items.FindAll( item => item != null ).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
