namespace Bridezo.Controls.Interfaces
{
    /// <summary>
    /// Interface to manage widgets with tool tip support.
    /// </summary>
    public interface IToolTip : IMouseEventBehavior
    {
        /// <summary>
        /// Gets the tool tip.
        /// </summary>
        /// <value>The tool tip.</value>
        Bridezo.Controls.Base.ToolTipBase ToolTip { get; }
    }
}
