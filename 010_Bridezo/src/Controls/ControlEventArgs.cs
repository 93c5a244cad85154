using System;
using System.Drawing;

namespace Bridezo.Controls
{
    /// <summary>
    /// Handled stops a gesture's event from going on to the parents; Cancel stops what the
    /// gesture would go on to do: a touch-down cancelled begins no pan.
    /// </summary>
    public class CancelEventArgs : EventArgs
    {
        public bool Handled { get; set; }
        public bool Cancel { get; set; }
    }

    public class TapEventArgs : CancelEventArgs
    {
    }

    /// <summary>
    /// A pan in progress. The control that takes the pan sets Value in OnBeginPan; each OnPan
    /// then gets that value moved by the distance the touch has moved since it began.
    /// </summary>
    public class PanEventArgs : CancelEventArgs
    {
        private readonly TouchEventArgs touch;

        internal PanEventArgs( TouchEventArgs touch )
        {
            this.touch = touch;
        }

        public Point Value { get; set; }

        public bool HorizontalMotion
        {
            get { return touch.HorizontalMotion; }
        }

        public PanDirection Direction
        {
            get { return touch.Direction; }
        }
    }
}
