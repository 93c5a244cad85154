/*
 * A modal message box with a bold title, a word-wrapped message and OK and Cancel buttons. Before
 * each Show or ShowModal, CalculateSize fits the width to the screen less 32 px and the height to
 * the wrapped message text. OnLayout places the two buttons in the centre near the bottom edge.
 * ShowMessage builds a dialog, attaches the caller's actions to its Closed event by result and
 * shows it modally.
 */
using System;
using System.Drawing;
using System.Threading;
using Bridezo.OpenGL;
using Bridezo.Shapes;

namespace Bridezo.Controls.Forms
{
	public class MessageDialog : Dialog
	{
		private Label message;
		private Label title;
		private DialogButton okBtn;
		private DialogButton cancelBtn;

		public MessageDialog()
		{
			Initialize();
		}

		public MessageDialog( string title, string message )
			: this()
		{
			Title = title;
			Message = message;
		}

		private void Initialize()
		{
			Margin = Margin.Centered;
			TextColor = Color.White;
			ModalColor = Color.Black;
			// Each button carries its DialogResult, which becomes the dialog's Result when it is
			// tapped.
			okBtn = new DialogButton
			        	{
			        		Result = DialogResult.OK,
							Size = new Size(120,64),
			        		Content = "OK",
			        		Color = Color.DarkGreen
			        	};
			cancelBtn = new DialogButton
			            	{
			            		Result = DialogResult.Cancel,
			            		Content = "Cancel",
			            		Color = Color.DarkRed,
								Size = new Size(120, 64)
			            	};

			title = new Label
			        	{
			        		Text = "Dialog",
			        		Font = FontSprite.Bold,
			        		Alignment = Alignment.Center,
							Margin = new Margin(4,4,4),
							Height = 48,
			        	};
			// Word wrapping lets CalculateSize count lines the same way the label renders them.
			message = new Label()
			          	{
			          		LineAlignment = Alignment.Top,
			          		Alignment = Alignment.Center,
                            LineMode = LineMode.Word | LineMode.Wrap,
			          		Margin = new Margin(24, 64, 24, 64)

			          	};
			Controls.AddRange( new Control[] { title, message, okBtn, cancelBtn } );
		}

		public string Title { get { return title.Text; } set { title.Text = value; } }
		public string Message { get { return message.Text; } set { message.Text = value; } }

		protected override void OnLayout()
		{
			int w = Width;
			// The button row sits 24 px above the bottom edge.
			int h = Height - okBtn.Height - 24;


			int cw = w / 2;
			// The buttons sit either side of the centre with an 8 px gap. With width 448, the
			// centre is 224, OK starts at 100 and Cancel starts at 228.
			okBtn.Location = new Point( cancelBtn.Visible ? cw - okBtn.Width - 4 : cw - okBtn.Width / 2, h );
			cancelBtn.Location = new Point( cw + 4, h );

			base.OnLayout();
		}

		public override void ShowModal()
		{
			// The size must be set before showing, because it depends on the current Message text
			// and screen size.
			CalculateSize();
			base.ShowModal();
		}

		public override void Show()
		{
			CalculateSize();
			base.Show();
		}

		private void CalculateSize()
		{
			int w = Screen.Width - 32;
			int h = Screen.Height - 32;
			FontSprite font = message.Font;
			// Wraps the text in the width the label will have, which is the dialog width less the
			// label's horizontal margins.
			var lines = font.WordWrapLines( Message, new Size( w - message.Margin.Width, h ), 0 );
			// A single line is centred; several lines align to the top so they read from the
			// start.
			message.Alignment = lines.Count > 1 ? Alignment.Top : Alignment.Center;
			int th = lines.Count * font.CharHeight;
			int marginHeight = message.Margin.Height;
			// With 3 lines of 20 px and a margin height of 128, the height is min(h, 60 + 128 +
			// 80) = 268. Very long text is capped at the screen height less 32.
			int height = System.Math.Min( h, th + marginHeight + 80 );
			Size = new Size( w, height );
		}

		public static void Show( string title, string message )
		{
			Show( title, message, "OK", null, null, null );
		}

		public static void Show( string title, string message, Action onOk, Action onCancel )
		{
			Show( title, message, "OK", "Cancel", onOk, onCancel );
		}

		public static void Show( string title, string message, string okText, string cancelText, Action onOk )
		{
			Show( title, message, okText, cancelText, onOk, null );
		}

		/// <summary>
		/// Shows a modal message with buttons of the texts, and no cancel button without its text;
		/// the action of the button tapped runs once the dialog is hidden.
		/// </summary>
		public static void Show( string title, string message, string okText, string cancelText, Action onOk, Action onCancel )
		{
			MessageDialog dlg = new MessageDialog( title, message );
			dlg.okBtn.Content = okText;
			dlg.cancelBtn.Visible = cancelText != null;
			dlg.cancelBtn.Content = cancelText;
			ShowMessage( dlg, onOk == null ? null : new ThreadStart( onOk ), onCancel == null ? null : new ThreadStart( onCancel ) );
		}

		public static void ShowMessage( string title, string message, ThreadStart onOk, ThreadStart onCancel )
		{
			ShowMessage( new MessageDialog( title, message ), onOk, onCancel );
		}

		private static void ShowMessage( MessageDialog dlg, ThreadStart onOk, ThreadStart onCancel )
		{
			// Results other than OK or Cancel run no action, and a null action is skipped.
			dlg.Closed += ( s, e ) =>
			                   	{
			                   		switch ( e.Result )
			                   		{
			                   			case DialogResult.OK:
			                   				if ( onOk != null )
			                   					onOk();
			                   				break;
			                   			case DialogResult.Cancel:
			                   				if ( onCancel != null )
			                   					onCancel();
			                   				break;

			                   		}
			                   	};
			// Returns at once; the actions run later, when the dialog is hidden and Closed fires.
			dlg.ShowModal();
		}
	}
}
