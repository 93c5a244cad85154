/*
 * Styles of pages, tab controls, scroll panels and forms: the colors they name beside a style's
 * own, kept for the controls that read them.
 */
using System.Drawing;
using Bridezo.Controls.Forms;
using Bridezo.UI;

namespace Bridezo.Windows.Styles
{
    public class WindowStyle : Style
    {
        public Color ToolbarBackground { get; set; }
        public Color ToolbarTextColor { get; set; }
    }

    public class TabControlStyle : Style
    {
        public Color UnselectedTextColor { get; set; }
    }

    public class ScrollViewerStyle : Style
    {
        public Color ScrollbarColor { get; set; }
    }

    public class FormStyle : Style
    {
        public VisualStateManager TransitionManager { get; set; }
        public bool ForceTextColor { get; set; }
    }

    public static class TransitionManagers
    {
        public static readonly VisualStateManager DialogTransitionManager = FormVisibilityManager.DefaultDialog;
    }
}
