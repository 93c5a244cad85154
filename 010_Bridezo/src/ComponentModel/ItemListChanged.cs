using System;

namespace Bridezo.ComponentModel
{
    public enum ItemListChangedType
    {
        Reset,
        ItemAdded,
        ItemDeleted
    }

    /// <summary>
    /// How a list of items changed: an item added at NewIndex, one deleted from OldIndex, or
    /// the whole list changed.
    /// </summary>
    public class ItemListChangedEventArgs : EventArgs
    {
        public ItemListChangedEventArgs( ItemListChangedType type, int newIndex, int oldIndex )
        {
            ListChangedType = type;
            NewIndex = newIndex;
            OldIndex = oldIndex;
        }

        public ItemListChangedType ListChangedType { get; private set; }
        public int NewIndex { get; private set; }
        public int OldIndex { get; private set; }
    }
}
