/*
 * The base of buttons: a touch on one puts it in its Pressed state until the touch ends.
 */
using Bridezo.UI;

namespace Bridezo.Controls.Base
{
    public class ButtonBase : Control
    {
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
