using System.Drawing;
using Bridezo.Shapes;

namespace Bridezo.Interfaces
{
    /// <summary>
    /// Something drawn in one color that can be changed.
    /// </summary>
    public interface IColor
    {
        Color Color { get; set; }
    }

    /// <summary>
    /// A speech bubble: tiles with an arrow that points at what it belongs to.
    /// </summary>
    public interface IBubble
    {
        Placement ArrowPlacement { get; set; }

        /// <summary>
        /// How far the arrow sits from the middle of the bubble's side.
        /// </summary>
        int ArrowOffset { get; set; }
    }
}
