/*
 * Shows an error as a partly transparent dialog, 340 high, with three parts: the title in a
 * disabled text box, the message as white text on black, and a green OK button that closes the
 * dialog with an Ok result.
 */
using Bridezo;
using Bridezo.Animations;
using Bridezo.Controls;
using Bridezo.Controls.Classes;
using Bridezo.OpenGL;
using Bridezo.Visuals;
using Debug = Bridezo.Debug;

namespace FileExplorer
{
	/// <summary>
	/// Displays an error by using a DialogBox
	/// </summary>
	public class ErrorDialog : Bridezo.Controls.Dialog
	{
		/// <summary>
		/// Runs the parameterless constructor first, because titleBox and label only exist after
		/// it. Setting them before that would dereference null.
		/// </summary>
		public ErrorDialog(string title, string message)
			: this()
		{
			titleBox.Text = title;
			Message = message;
		}

		public ErrorDialog() : base()
		{
			Height = 340;
			Margin = new Margin(0, 0, 0);
			Alpha = 220;
			HideTransition = Bridezo.UI.TransitionMask.Fade | Bridezo.UI.TransitionMask.Bounce;

			Controls.Add(new DialogButton { 
				Text    = "OK",
				Color   = System.Drawing.Color.Green,
				Size    = new System.Drawing.Size(160, 64),
				Margin  = new Margin(null, null, 16, 16),
				Result  = DialogResult.OK,
				Style   = RenderStyle.Raised
			});

			label = new Label { Margin = new Margin(16), LineMode = LineMode.Auto, Alignment = Alignment.CenterCenter };
			titleBox = new TextBox { Height = 48, Margin = new Margin(16, 16, 16), Enabled = false };

			Controls.Add(titleBox);

			// The label is added only through this decorator. The top margin of 68 clears the
			// 48-high title box and its 16 margin. The bottom margin of 84 clears the 64-high OK
			// button and its 16 margin.
			Controls.Add(new TextureDecorator { Margin = new Margin(16, 68, 16, 84), TextColor = System.Drawing.Color.White, Color = System.Drawing.Color.Black, Gradiented = false, Control = label });
		}

		public string Message { get { return label.Text; } set { label.Text = value; } }

		Label label;
		TextBox titleBox;
	}
}
