namespace Bridezo.Visuals
{
    /// <summary>
    /// defines the default render modes for widgets
    /// </summary>
    public enum RenderStyle
    {
        Plastic,
        Chrome
    }
}
