/*
 * The base of buttons: a touch on one puts it in its Pressed state until the touch ends, and a
 * tap raises Click and its Command. A toggle button stays down after a tap until the next one; DownChanged tells
 * of each change of IsDown.
 */
using System;
using Bridezo.UI;
using Bridezo.Windows;

namespace Bridezo.Controls.Base
{
    public class ButtonBase : Control
    {
        private bool isPressed;
        private bool isDown;

        public event EventHandler Click;
        public event EventHandler DownChanged;

        /// <summary>
        /// The command that a tap raises.
        /// </summary>
        public ICommand Command { get; set; }

        public bool Toggle { get; set; }

        /// <summary>
        /// Whether a touch holds the button now.
        /// </summary>
        public bool IsPressed
        {
            get { return isPressed; }
        }

        /// <summary>
        /// Whether a toggle button is down.
        /// </summary>
        public bool IsDown
        {
            get { return isDown; }
            set
            {
                if ( isDown == value )
                    return;
                isDown = value;
                SetState( value ? VState.Pressed : VState.Normal );
                OnDownChanged();
            }
        }

        protected virtual void OnDownChanged()
        {
            Invalidate( InvalidationFlag.Appearance );
            if ( DownChanged != null )
                DownChanged( this, EventArgs.Empty );
        }

        protected override void OnEnabledChanged()
        {
            Opacity = Enabled ? 255 : 80;
            base.OnEnabledChanged();
        }

        protected internal override void OnTouchDown( TouchEventArgs e )
        {
            isPressed = true;
            SetState( VState.Pressed );
            base.OnTouchDown( e );
        }

        protected internal override void OnTouchUp( TouchEventArgs e )
        {
            isPressed = false;
            if ( !isDown )
                SetState( VState.Normal );
            base.OnTouchUp( e );
        }

        protected internal override void OnTap( TapEventArgs e )
        {
            if ( Toggle )
                IsDown = !isDown;
            base.OnTap( e );
            e.Handled = true;
            if ( Command != null )
                RaiseCommand( Command );
            OnClick();
        }

        protected virtual void OnClick()
        {
            if ( Click != null )
                Click( this, EventArgs.Empty );
        }
    }
}
