using Bridezo.Controls.Base;
using Bridezo.Controls.Interfaces;

namespace Bridezo.Controls.Classes
{
    /// <summary>
    /// A page made of the parts given to it.
    /// </summary>
    public class PageDescriptor : IPage
    {
        public Control Control { get; set; }
        public string Title { get; set; }
        public IPage ParentPage { get; set; }
        public ButtonBase Button { get; set; }
    }

    /// <summary>
    /// Where a context menu opens beside what opens it.
    /// </summary>
    public enum MenuPosition
    {
        Bottom,
        Top
    }
}
