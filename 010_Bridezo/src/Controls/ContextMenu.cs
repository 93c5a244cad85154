using Bridezo.Controls.Base;
using Bridezo.Shapes;

namespace Bridezo.Controls
{
    /// <summary>
    /// A menu of controls in a light gray box with a shadow.
    /// </summary>
    public class ContextMenu : ContextMenuBase
    {
        protected override Shape CreateDefaultBackground()
        {
            return new ContextMenuShape();
        }
    }
}
