using System.Drawing;

namespace Bridezo.Controls
{
    /// <summary>
    /// The older windows' toolbar of image buttons of one size.
    /// </summary>
    public class ImageToolbar : ToolbarBase
    {
        public Size ButtonSize { get; set; }
    }
}
