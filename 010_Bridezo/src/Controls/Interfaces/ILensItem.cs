namespace Bridezo.Controls.Interfaces
{
    /// <summary>
    /// interface siupport item overview services
    /// </summary>
    public interface ILensItem
    {
        /// <summary>
        /// gets the lens item.
        /// </summary>
        /// <value>The lens item.</value>
        ItemBase LensItem { get; }
        
        /// <summary>
        /// Adds the item the lens.
        /// </summary>
        void AddedToLens();

        /// <summary>
        /// Removes the item from the lens.
        /// </summary>
        void RemovedFromLens();
    }
}
