using Bridezo.Controls;

namespace Passwords.Controls
{
    /// <summary>
    /// A label; TimePicker names it.
    /// </summary>
    public class OutlinedLabel : Label
    {
    }
}
