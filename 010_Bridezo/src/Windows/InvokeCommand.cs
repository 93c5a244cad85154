namespace Bridezo.Windows
{
    /// <summary>
    /// The command that a <see cref="CommandMethod"/> is given.
    /// </summary>
    public class InvokeCommand
    {
    }
}
