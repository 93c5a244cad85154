using Bridezo.UI;

namespace Bridezo.Navigation
{
    /// <summary>
    /// The modes and the visual states of going from one page to another and back.
    /// </summary>
    public class PageTransition
    {
        public PageTransitionMode ForwardMode { get; set; }
        public PageTransitionMode BackMode { get; set; }
        public VisualState HideCurrent { get; set; }
        public VisualState ShowTarget { get; set; }
        public VisualState HideTarget { get; set; }
        public VisualState ShowCurrent { get; set; }
    }
}
