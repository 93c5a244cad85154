namespace Bridezo.Controls
{
    /// <summary>
    /// One of a row of things that can be stepped through, back and forth.
    /// </summary>
    public interface INavigationNode
    {
        INavigationNode Previous { get; }
        INavigationNode Next { get; }
    }
}
