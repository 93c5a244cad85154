namespace Bridezo.Interfaces
{
    /// <summary>
    /// Something drawn in one color that can be changed.
    /// </summary>
    public interface IColor
    {
    }

    /// <summary>
    /// A speech bubble: tiles with an arrow that points at what it belongs to.
    /// </summary>
    public interface IBubble
    {
    }
}
