using System;
using System.Collections;

namespace Bridezo.Controls
{
    /// <summary>
    /// Shows the selected one of its values, as the item that GetVirtualItem makes for it; a tap
    /// selects the next value, after the last the first.
    /// </summary>
    public class DropDownBox : CompositeControlBase
    {
        private IList itemsSource;
        private int selectedItemIndex = -1;
        private Control shown;

        public event EventHandler<ItemEventArgs> GetVirtualItem;
        public event EventHandler SelectedItemChanged;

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
                if ( shown != null )
                {
                    Controls.Remove( shown );
                    shown.Dispose();
                    shown = null;
                }
                if ( value >= 0 && itemsSource != null && value < itemsSource.Count )
                {
                    ItemEventArgs e = new ItemEventArgs( itemsSource[ value ] );
                    if ( GetVirtualItem != null )
                        GetVirtualItem( this, e );
                    shown = e.Item ?? new TextItem( Convert.ToString( e.Value ) );
                    shown.Margin = Margin.Zero;
                    Controls.Add( shown );
                }
                if ( SelectedItemChanged != null )
                    SelectedItemChanged( this, EventArgs.Empty );
            }
        }

        protected internal override void OnTap( TapEventArgs e )
        {
            if ( itemsSource != null && itemsSource.Count > 0 )
                SelectedItemIndex = ( selectedItemIndex + 1 ) % itemsSource.Count;
            e.Handled = true;
            base.OnTap( e );
        }
    }
}
