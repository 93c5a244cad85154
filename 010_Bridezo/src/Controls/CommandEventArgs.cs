using System;
using Bridezo.Windows;

namespace Bridezo.Controls
{
    /// <summary>
    /// A command on its way through the controls, with the object it is raised for.
    /// </summary>
    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs( ICommand command )
        {
            Command = command;
        }

        public ICommand Command { get; private set; }
        public object Object { get; set; }
        public bool Handled { get; set; }
    }
}
