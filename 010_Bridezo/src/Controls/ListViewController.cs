/*
 * Shows a sequence of values in a ListView as items of one class: it makes an item for each
 * value, lets InitializeItem set a new item up and UpdateItem fill it from its value, and, with
 * group descriptors, puts the values under a header for the group that GetDescriptorFromValue
 * names for each (groups without values are left out, unless the list always shows headers).
 */
using System;
using System.Collections.Generic;
using Bridezo.Windows;

namespace Bridezo.Controls
{
    public class ListViewController<TItem, TValue> where TItem : Item, new()
    {
        private readonly ListView listView;
        private readonly List<ItemGroupDescriptor<TValue>> groupDescriptors = new List<ItemGroupDescriptor<TValue>>();
        private List<TValue> values = new List<TValue>();

        public event EventHandler<ItemControlGeneratorEventArgs<TItem>> InitializeItem;
        public event EventHandler<ItemControlGeneratorEventArgs<TItem>> UpdateItem;
        public event EventHandler<GroupDescriptorEventArgs<TValue>> GetDescriptorFromValue;

        public ListViewController( ListView listView )
        {
            this.listView = listView;
            listView.GetVirtualItem += OnGetVirtualItem;
        }

        /// <summary>
        /// The values shown; setting it shows the values it has now.
        /// </summary>
        public IEnumerable<TValue> DataSource
        {
            get { return values; }
            set
            {
                values = value != null ? new List<TValue>( value ) : new List<TValue>();
                BindItems();
            }
        }

        public List<ItemGroupDescriptor<TValue>> GroupDescriptors
        {
            get { return groupDescriptors; }
        }

        public Style ItemStyle { get; set; }

        public int ItemHeight
        {
            get { return listView.ItemHeight; }
            set { listView.ItemHeight = value; }
        }

        public void AddIndex( string name )
        {
            groupDescriptors.Add( new ItemGroupDescriptor<TValue>( name ) );
        }

        /// <summary>
        /// Makes the items again for the values.
        /// </summary>
        public void BindItems()
        {
            List<object> source = new List<object>();
            if ( groupDescriptors.Count > 0 && GetDescriptorFromValue != null )
            {
                Dictionary<ItemGroupDescriptor<TValue>, List<object>> groups = new Dictionary<ItemGroupDescriptor<TValue>, List<object>>();
                foreach ( TValue value in values )
                {
                    GroupDescriptorEventArgs<TValue> e = new GroupDescriptorEventArgs<TValue>( value, groupDescriptors );
                    GetDescriptorFromValue( this, e );
                    ItemGroupDescriptor<TValue> descriptor = e.Descriptor ?? groupDescriptors[ 0 ];
                    if ( !groups.ContainsKey( descriptor ) )
                        groups[ descriptor ] = new List<object>();
                    groups[ descriptor ].Add( value );
                }
                foreach ( ItemGroupDescriptor<TValue> descriptor in groupDescriptors )
                {
                    if ( groups.ContainsKey( descriptor ) )
                    {
                        ListViewGroup group = new ListViewGroup( descriptor.Name ) { ListView = listView };
                        group.Values.AddRange( groups[ descriptor ] );
                        source.Add( group );
                    }
                    else if ( listView.AlwaysShowGroupHeader )
                        source.Add( new ListViewGroup( descriptor.Name ) { ListView = listView } );
                }
            }
            else
            {
                foreach ( TValue value in values )
                    source.Add( value );
            }
            listView.ItemsSource = source;
        }

        /// <summary>
        /// Fills the item of the value again.
        /// </summary>
        public void BindValue( TValue value )
        {
            foreach ( Item item in listView.Items )
            {
                if ( item is TItem && Equals( item.DataValue, value ) )
                    OnUpdateItem( (TItem)item, value );
            }
        }

        public void AddValue( TValue value )
        {
            if ( !values.Contains( value ) )
            {
                values.Add( value );
                BindItems();
            }
        }

        public void RemoveValue( TValue value )
        {
            if ( values.Remove( value ) )
                BindItems();
        }

        private void OnGetVirtualItem( object sender, ItemEventArgs e )
        {
            ListViewGroup group = e.Value as ListViewGroup;
            if ( group != null )
            {
                e.Item = new TextItem( group.Name ) { TextColor = PhoneColors.Accent, Height = 64 };
                return;
            }
            TItem item = new TItem();
            if ( ItemStyle != null )
                item.Style = ItemStyle;
            if ( InitializeItem != null )
                InitializeItem( this, new ItemControlGeneratorEventArgs<TItem>( item, e.Value ) );
            OnUpdateItem( item, e.Value );
            e.Item = item;
        }

        private void OnUpdateItem( TItem item, object value )
        {
            item.DataValue = value;
            if ( UpdateItem != null )
                UpdateItem( this, new ItemControlGeneratorEventArgs<TItem>( item, value ) );
        }
    }

    public class ItemControlGeneratorEventArgs<TItem> : EventArgs
    {
        public ItemControlGeneratorEventArgs( TItem item, object value )
        {
            Item = item;
            Value = value;
        }

        public TItem Item { get; private set; }
        public object Value { get; private set; }
    }

    /// <summary>
    /// Asks for the group of the value, one of GroupDescriptors.
    /// </summary>
    public class GroupDescriptorEventArgs<TValue> : EventArgs
    {
        public GroupDescriptorEventArgs( TValue value, IList<ItemGroupDescriptor<TValue>> groupDescriptors )
        {
            Value = value;
            GroupDescriptors = groupDescriptors;
        }

        public TValue Value { get; private set; }
        public IList<ItemGroupDescriptor<TValue>> GroupDescriptors { get; private set; }
        public ItemGroupDescriptor<TValue> Descriptor { get; set; }
    }

    public class ItemGroupDescriptor<TValue>
    {
        public ItemGroupDescriptor( string name )
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// A group in a list's ItemsSource: the list shows its header, then its values.
    /// </summary>
    public class ListViewGroup
    {
        public ListViewGroup( string name )
        {
            Name = name;
            Values = new List<object>();
        }

        public string Name { get; private set; }

        public List<object> Values { get; private set; }

        internal ListView ListView { get; set; }

        /// <summary>
        /// Scrolls the list until the group's item of the index can be seen.
        /// </summary>
        public void BringItemIntoView( int index, bool animated )
        {
            int header = 0;
            while ( ListView.Items[ header ].DataValue != this )
                header++;
            ListView.BringItemIntoView( header + 1 + index, animated );
        }
    }
}
