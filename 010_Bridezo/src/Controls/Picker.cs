using System;
using System.Collections;
using System.Drawing;

namespace Bridezo.Controls
{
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
        public Control Container { get; set; }
    }

    /// <summary>
    /// Shows the selected one of its values, as GetVirtualItem makes it; a tap on its upper half
    /// selects the value before, on its lower half the one after.
    /// </summary>
    public class Picker : CompositeControlBase
    {
        private IList itemsSource;
        private int selectedItemIndex = -1;
        private Control shown;

        public event EventHandler<PickerItemEventArgs> GetVirtualItem;
        public event EventHandler SelectedItemChanged;

        public IList ItemsSource
        {
            get { return itemsSource; }
            set
            {
                itemsSource = value;
                int index = selectedItemIndex;
                selectedItemIndex = -1;
                SelectedItemIndex = value == null || value.Count == 0 ? -1 : Math.Max( 0, Math.Min( index, value.Count - 1 ) );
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
                    PickerItemEventArgs e = new PickerItemEventArgs( itemsSource[ value ] );
                    if ( GetVirtualItem != null )
                        GetVirtualItem( this, e );
                    shown = e.Container ?? new Label( Convert.ToString( e.Value ) );
                    shown.Margin = Margin.Zero;
                    Controls.Add( shown );
                }
                if ( SelectedItemChanged != null )
                    SelectedItemChanged( this, EventArgs.Empty );
            }
        }

        private int lastTouchY;

        protected internal override void OnTouchDown( TouchEventArgs e )
        {
            lastTouchY = PointToClient( e.Position ).Y;
            base.OnTouchDown( e );
        }

        protected internal override void OnTap( TapEventArgs e )
        {
            if ( itemsSource != null && itemsSource.Count > 0 )
            {
                int step = lastTouchY < Height / 2 ? itemsSource.Count - 1 : 1;
                SelectedItemIndex = ( Math.Max( 0, selectedItemIndex ) + step ) % itemsSource.Count;
            }
            e.Handled = true;
            base.OnTap( e );
        }
    }
}
