using System;
using Bridezo.Controls;

namespace Bridezo.Windows
{
    /// <summary>
    /// A command that a control raises: it is routed up through the control's parents, each of
    /// which sees it in OnCommand and CommandRaised, and then Executed fires for it.
    /// </summary>
    public class Command : ICommand
    {
        private static int lastId;
        private readonly int id = ++lastId;
        private readonly RoutingStrategy routing;

        public event EventHandler<CommandEventArgs> Executed;

        public Command()
            : this( RoutingStrategy.Bubble )
        {
        }

        public Command( RoutingStrategy routing )
        {
            this.routing = routing;
        }

        public int Id
        {
            get { return id; }
        }

        public RoutingStrategy Routing
        {
            get { return routing; }
        }

        internal void OnExecuted( object sender, CommandEventArgs e )
        {
            if ( Executed != null )
                Executed( sender, e );
        }
    }
}
