using System;

namespace Bridezo.Controls
{
    /// <summary>
    /// Asks for the item that shows the value; a handler sets Item.
    /// </summary>
    public class ItemEventArgs : EventArgs
    {
        public ItemEventArgs( object value )
        {
            Value = value;
        }

        public object Value { get; private set; }
        public Control Item { get; set; }
    }
}
