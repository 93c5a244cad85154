/*
 * The base of buttons: a touch on one puts it in its Pressed state until the touch ends.
 */
using Bridezo.UI;
using Bridezo.Windows;

namespace Bridezo.Controls.Base
{
    public class ButtonBase : Control
    {
        /// <summary>
        /// The command that a tap raises.
        /// </summary>
        public ICommand Command { get; set; }

        protected internal override void OnTap( TapEventArgs e )
        {
            base.OnTap( e );
            if ( Command != null )
                RaiseCommand( Command );
        }

        protected override void OnEnabledChanged()
        {
            Opacity = Enabled ? 255 : 80;
            base.OnEnabledChanged();
        }

        protected internal override void OnTouchDown( TouchEventArgs e )
        {
            SetState( VState.Pressed );
            base.OnTouchDown( e );
        }

        protected internal override void OnTouchUp( TouchEventArgs e )
        {
            SetState( VState.Normal );
            base.OnTouchUp( e );
        }
    }
}
