namespace Bridezo.Visuals
{
    /// <summary>
    /// defines the default render modes for widgets
    /// </summary>
    public enum RenderStyle
    {
        Plastic,
        Chrome,
        /// <summary>A plain rectangle of the control's color.</summary>
        Quad,
        /// <summary>Drawn with the control's texture.</summary>
        Textured,
        /// <summary>Drawn standing out of the screen.</summary>
        Raised
    }
}
