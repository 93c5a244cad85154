namespace Bridezo.Controls
{
    /// <summary>
    /// A control that holds others, each laid out by its margin.
    /// </summary>
    public class Panel : CompositeControlBase
    {
    }
}
