namespace Bridezo.Controls.Interfaces
{
    /// <summary>
    /// Interface to support the context menu events in composite controls
    /// </summary>
    public interface IContextMenuBehavior
    {
        /// <summary>
        /// Gets or sets the context menu.
        /// </summary>
        /// <value>The context menu.</value>
        ContextMenu ContextMenu { get; set; }
    }
}
