using System.Collections.Generic;
using System.Drawing;

namespace Bridezo.Controls
{
    /// <summary>
    /// The older windows' tooltip: a tooltip with image buttons of one size.
    /// </summary>
    public class ToolTip : Forms.ToolTip
    {
        private readonly List<ImageButton> buttons = new List<ImageButton>();

        public Size ButtonSize { get; set; }

        public List<ImageButton> Buttons
        {
            get { return buttons; }
        }
    }
}
