using Bridezo.Controls.Base;

namespace Bridezo.Controls.Interfaces
{
    /// <summary>
    /// What a tree view shows at one time: a control under a title, with a button in the title
    /// bar, and the page that Back goes to (none for a top page).
    /// </summary>
    public interface IPage
    {
        Control Control { get; }

        string Title { get; }

        IPage ParentPage { get; }

        ButtonBase Button { get; }
    }
}
