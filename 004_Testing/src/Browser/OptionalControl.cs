/*
 * A fixed-width panel that pairs a small busy indicator with a scaled-down text label. Text and
 * IsBusy keep no state of their own: they pass straight through to the label's text and to the
 * indicator's visibility.
 */
using System.Drawing;
using Bridezo.Controls;
using Bridezo.OpenGL;
using Bridezo.UI;

namespace Testing.Browser
{
	public class OptionalControl : Panel
	{
		private Label fileSizeLabel;
		private AnimatedControl busyControl;

		public OptionalControl()
		{
			// The 36-pixel left margin clears the 32-pixel-wide busy indicator added beside the
			// label.
			fileSizeLabel = new Label { Margin = new Margin(36, 4, 4, 4), ScaleFactor = 0.75f, Alignment = Alignment.TopLeft, Opacity = 200 };
			busyControl = new AnimatedControl { Size = new Size(32, 32), Margin = new Margin(false, true) { Left = 0 }, ShowDelay = 10 };

			Controls.AddRange(busyControl, fileSizeLabel);
			Width = 128;
			Margin = new Margin(null, 4, 4, 4);
		}

		public string Text
		{
			get
			{
				return fileSizeLabel.Text;
			}
			set
			{
				fileSizeLabel.Text = value;
			}
		}

		public bool IsBusy
		{
			get
			{
				return busyControl.Visible;
			}
			set
			{
				busyControl.Visible = value;
			}
		}
	}
}
