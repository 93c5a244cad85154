namespace Bridezo.Shapes
{
    /// <summary>
    /// The way a gradient runs: from top to bottom, or from left to right.
    /// </summary>
    public enum ColorOrientation
    {
        Vertical,
        Horizontal
    }
}
