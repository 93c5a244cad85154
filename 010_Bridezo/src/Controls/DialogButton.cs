/*
 * The parts of a dialog: its results, the event that hands one on, the buttons that give one,
 * and the dimmed backdrop that a modal dialog puts under itself.
 */
using System;
using Bridezo.Controls.Base;
using Bridezo.Shapes;

namespace Bridezo.Controls
{
    public enum DialogResult
    {
        None,
        OK,
        Cancel
    }

    public class DialogEventArgs : EventArgs
    {
        public DialogResult Result { get; set; }
    }

    public delegate void DialogResultEventHandler( object sender, DialogEventArgs e );

    /// <summary>
    /// A button that gives its dialog its Result and hides it.
    /// </summary>
    public class DialogButton : Button
    {
        public DialogResult Result { get; set; }

        protected internal override void OnTap( TapEventArgs e )
        {
            base.OnTap( e );
            Control c = Parent;
            while ( c != null && !( c is DialogBase ) )
                c = c.Parent;
            DialogBase dialog = (DialogBase)c;
            if ( dialog != null )
            {
                dialog.Result = Result;
                dialog.Hide();
            }
        }
    }

    /// <summary>
    /// Covers the whole screen in its color, and takes the touches meant for what is under it.
    /// </summary>
    public class ModalBackground : Control
    {
        public ModalBackground()
        {
            Margin = Margin.Zero;
        }

        protected override Shape CreateDefaultBackground()
        {
            return new BackgroundShape();
        }
    }
}
