/*
 * Event arguments carrying one settable navigation node.
 */
using System;

namespace Bridezo.Controls {
    public class NodeEventArgs : EventArgs {
        public INavigationNode Node {
            get;
            set;
        }
    }
}
