using Bridezo.Images;
using Bridezo.Shapes;

namespace Bridezo.Controls
{
    /// <summary>
    /// A button with a light border around it.
    /// </summary>
    public class ChromeButton : Button
    {
        protected override Shape CreateDefaultChrome()
        {
            return new BackgroundShape() { Texture = SysImages.TextBoxChrome, Style = RenderStyle.Edged, Color = System.Drawing.Color.FromArgb( 160, 255, 255, 255 ) };
        }
    }
}
