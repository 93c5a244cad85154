using Bridezo.Controls;

namespace Bridezo.Windows
{
    /// <summary>
    /// Settings that a control takes on when it is first laid out, before its own defaults.
    /// </summary>
    public class Style
    {
        public virtual void Apply( Control control )
        {
        }
    }
}
