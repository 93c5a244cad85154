using System;

namespace Bridezo.Controls
{
    /// <summary>
    /// An event that a handler may take over, so that the default work is not done.
    /// </summary>
    public class HandledEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }
}
