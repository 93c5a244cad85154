using Bridezo.Images;

namespace Bridezo.Shapes
{
    /// <summary>
    /// A frame of its color around the shape's bounds.
    /// </summary>
    public class BorderShape : BackgroundShape
    {
        public BorderShape()
        {
            Texture = SysImages.RectBorder;
            Style = RenderStyle.Edged;
        }

        public int BorderSize { get; set; }
    }
}
