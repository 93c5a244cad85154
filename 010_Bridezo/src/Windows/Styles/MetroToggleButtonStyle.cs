/*
 * Shared toggle-button style that fills only unset values: a transparent background, a rectangle
 * border chrome and a white chrome color. Apply casts the control to ToggleButton, so other
 * controls throw.
 */
using Bridezo.Controls;
using Bridezo.Shapes;

namespace Bridezo.Windows.Styles
{
	public class MetroToggleButtonStyle : Style
	{
		public static readonly MetroToggleButtonStyle Instance = new MetroToggleButtonStyle();

		public override void Apply( Controls.Control control )
		{
			ToggleButton button = (ToggleButton)control;

			if( null == button.Background )
				button.Background = System.Drawing.Color.Transparent;

			if( null == button.Chrome )
				button.Chrome = new RectBorderShape();

			if( button.ChromeColor.IsEmpty )
				button.ChromeColor = System.Drawing.Color.White;
		}
	}
}
