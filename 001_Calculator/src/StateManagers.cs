/*
 * Defines the shared button visual states: a press group switching between Normal and a Pressed
 * state scaled to 0.91, and a check group whose Checked state recolours the control white with
 * dark text.
 */
using Bridezo.Controls;
using Bridezo.Windows;
using Bridezo.UI;
using Bridezo;

namespace Calculator
{
	public static class StateManagers
	{
		/// <summary>
		/// Groups appear in order, and each group's states follow the index noted above them.
		/// </summary>
		public static readonly VisualStateManager ButtonManager = new VisualStateManager (

			// VisualStateGroupID = 0: Pressed state
			new VisualStateGroup (
				// VisualStateID = 0: Normal, 1: Pressed
				new VisualState ("Normal", 		250),
				new VisualState ("Pressed", 	5, new ScaleTransition (5, null, new ScaleTransform (0.91f, 0.91f))
				)
			),
			new VisualStateGroup (
				new VisualState ("Unchecked", 5),
				new VisualState ("Checked", 	5,
					new ColorTransition () {
					Property = Control.ColorProperty,
					Duration = 5,
					To = PhoneColors.White,
				},
				
					new ColorTransition () {
					Property = Control.TextColorProperty,
					Duration = 5,
					To = PhoneColors.Dark,
				})
			)
		);
	}
}
