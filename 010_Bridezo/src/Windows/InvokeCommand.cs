using Bridezo.Controls;

namespace Bridezo.Windows
{
    /// <summary>
    /// A command that runs a method for the control that invokes it.
    /// </summary>
    public class InvokeCommand : IInvokeCommand
    {
        private readonly CommandMethod method;
        private readonly RoutingStrategy routing;

        public InvokeCommand( CommandMethod method, RoutingStrategy routing )
        {
            this.method = method;
            this.routing = routing;
        }

        public RoutingStrategy Routing
        {
            get { return routing; }
        }

        public bool Invoke( Control sender )
        {
            method( sender, this );
            return true;
        }
    }
}
