namespace Bridezo.Controls
{
    /// <summary>
    /// A control that only shows its background, laid out by its margin, under or around others.
    /// </summary>
    public class Decorator : Control
    {
    }
}
