namespace Bridezo.Controls
{
    /// <summary>
    /// How a grid cell treats the control in it: Resized gives the control the cell's size,
    /// Stretch too.
    /// </summary>
    public enum CellResizeMode
    {
        Resized,
        Stretch = Resized
    }
}
