namespace Bridezo.Enums
{
    /// <summary>
    /// enumeration of transformation types
    /// </summary>
    public enum TransformationId
    {
        Unknown = 0,
        Rotate,
        Translate,
        Scale,
        Transparent,
        Zoom
    }
}
