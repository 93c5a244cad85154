using System;

namespace Bridezo.Controls
{
    public enum MouseClickType
    {
        Click,
        DoubleClick
    }

    public class MouseUpEventArgs : EventArgs
    {
        /// <summary>
        /// Whether a second tap soon after makes a double click.
        /// </summary>
        public bool AllowDoubleClick { get; set; }
    }

    public class MouseClickEventArgs : CancelEventArgs
    {
        public MouseClickEventArgs( MouseClickType type )
        {
            MouseClickType = type;
        }

        public MouseClickType MouseClickType { get; private set; }
    }
}
