/*
 * A picker made of parts side by side, such as the day, month and year of a date, each as wide
 * as the others.
 */
using System.Drawing;

namespace Bridezo.Controls.Navigation
{
    public class PickerBase : CompositeControlBase
    {
        private readonly PickerCollection parts;

        public PickerBase()
        {
            parts = new PickerCollection( this );
        }

        public PickerCollection Parts
        {
            get { return parts; }
        }

        /// <summary>
        /// Shows the parts the collection now holds.
        /// </summary>
        internal void OnCollectionChanged()
        {
            Controls.Clear();
            foreach ( Control part in parts )
                Controls.Add( part );
        }

        protected override Rectangle GetLayoutArea( Control child, ref Rectangle bounds )
        {
            Rectangle client = ClientBounds;
            int count = parts.Count;
            int index = parts.IndexOf( child );
            bounds = new Rectangle( client.X + client.Width * index / count, client.Y, client.Width / count, client.Height );
            return client;
        }
    }
}
