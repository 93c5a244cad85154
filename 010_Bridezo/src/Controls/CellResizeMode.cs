namespace Bridezo.Controls
{
    /// <summary>
    /// How a grid cell treats the control in it: Resized gives the control the cell's size.
    /// </summary>
    public enum CellResizeMode
    {
        Resized
    }
}
