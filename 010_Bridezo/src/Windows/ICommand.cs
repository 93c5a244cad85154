using Bridezo.Controls;

namespace Bridezo.Windows
{
    public delegate void CommandMethod(Control sender, InvokeCommand command);

    /// <summary>
    /// Standard Command
    /// 
    /// Indicates the strategy used to route the command.
    /// </summary>
    public interface ICommand
    {
        RoutingStrategy Routing { get; }
    }

    /// <summary>
    /// Command that can be invoked for a control and returns a bool value.
    /// </summary>
    public interface IInvokeCommand : ICommand
    {
        bool Invoke(Control sender);
    }

    /// <summary>
    /// The Orientation enum represents the screen orientation (Portrait or
    /// Landscape).
    /// </summary>
    public enum Orientation
    {
        Portrait = 0,
        Landscape = 1,
        Vertical = 2,
    };

    /// <summary>
    /// RoutingStrategy
    /// 
    /// Indicates the strategy used to route the command through a tree.
    /// </summary>
    /// <remarks>
    /// Routing specifies how an event is passed between parent and child
    /// nodes. Event routing specifies whether an event starts at a child node
    /// and is passed upwards towards the root (Bubble), starts at the root and
    /// travels down to the child node (Tunnel), or just starts and ends within
    /// the same control (Direct).
    /// </remarks>
    public enum RoutingStrategy
    {
        Bubble = 0,
        Tunnel = 1,
        Direct = 2,
    }
}
