using Bridezo.Controls;
using Bridezo.Shapes;

namespace Bridezo.Windows.Styles
{
	public class MetroToggleButtonStyle : Style
	{
		public static readonly MetroToggleButtonStyle Instance = new MetroToggleButtonStyle();

		public override void Apply( Controls.Control display )
		{
			ToggleButton button = (ToggleButton)display;

			if( null == button.Background )
				button.Background = System.Drawing.Color.Transparent;

			if( null == button.Chrome )
				button.Chrome = new RectBorderShape();

			if( button.ChromeColor.IsEmpty )
				button.ChromeColor = System.Drawing.Color.White;
		}
	}
}
