/*
 * An item of a list: it holds the value it shows, raises its command for that value when tapped,
 * and opens its context menu on a long press.
 */
using System;
using Bridezo.Controls.Interfaces;
using Bridezo.Windows;

namespace Bridezo.Controls
{
    public class Item : ItemBase, IContextMenuBehavior
    {
        private object dataValue;
        private bool isSelected;

        public event EventHandler SelectionChanged;

        public Item()
        {
            Height = 80;
            IsFocusable = false;
        }

        /// <summary>
        /// The value the item shows; setting it calls OnDataChanged.
        /// </summary>
        public object DataValue
        {
            get { return dataValue; }
            set
            {
                dataValue = value;
                OnDataChanged();
            }
        }

        /// <summary>
        /// The list the item is in, while it is in one.
        /// </summary>
        public ListView Host { get; internal set; }

        /// <summary>
        /// The command that a tap raises, with the item's value as its object.
        /// </summary>
        public ICommand Command { get; set; }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if ( isSelected != value )
                {
                    isSelected = value;
                    Invalidate( InvalidationFlag.Appearance );
                    if ( SelectionChanged != null )
                        SelectionChanged( this, EventArgs.Empty );
                }
            }
        }

        /// <summary>
        /// Called when DataValue changed, for the item to show the new value.
        /// </summary>
        protected virtual void OnDataChanged()
        {
            Invalidate( InvalidationFlag.Layout );
        }

        /// <summary>
        /// Called when the list or picker that asked for the item no longer shows it; an item kept
        /// for reuse goes back to its pool here.
        /// </summary>
        protected internal virtual void Release()
        {
        }

        protected override void OnSizeChanged()
        {
            base.OnSizeChanged();
            if ( Host != null )
                Host.Invalidate( InvalidationFlag.Layout );
        }

        protected internal override void OnTap( TapEventArgs e )
        {
            base.OnTap( e );
            if ( Command != null )
                RaiseCommand( new CommandEventArgs( Command ) { Object = DataValue } );
        }
    }
}
