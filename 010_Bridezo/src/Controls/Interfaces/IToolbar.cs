namespace Bridezo.Controls.Interfaces
{
    /// <summary>
    /// A toolbar docked to a window.
    /// </summary>
    public interface IToolbar
    {
        Window Window { get; set; }
    }

    /// <summary>
    /// Marks a control that takes part in the mouse (touch) behaviours of the controls around it,
    /// such as showing a tool tip.
    /// </summary>
    public interface IMouseEventBehavior
    {
    }
}
