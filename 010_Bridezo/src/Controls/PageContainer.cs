namespace Bridezo.Controls
{
    /// <summary>
    /// A control that holds the pages of a window.
    /// </summary>
    public class PageContainer : CompositeControlBase
    {
    }
}
