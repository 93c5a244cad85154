/*
 * A dialog that can be shown plainly or modally. ShowModal attaches a tinted ModalBackground to
 * the current screen before the dialog itself appears. The backdrop's opacity follows the dialog's
 * Visibility while it fades. On hiding, the backdrop is detached and disposed, and then listeners
 * receive the dialog's Result.
 */
using System.Drawing;

using Bridezo.Controls.Base;
using Bridezo.Core;
using Bridezo.Images;
using Bridezo.OpenGL;
using Bridezo.Shapes;
using Bridezo.Utils;

namespace Bridezo.Controls
{
	public class Dialog : DialogBase
	{
		/// <summary>
		/// Default backdrop opacity, out of 255.
		/// </summary>
		private int modalOpacity = 128;
		private DialogResultEventHandler onClose;
		private ModalBackground modalBackground;
		private bool isModal;
		public event DialogResultEventHandler Closed;
		private Color modalColor;

		public Dialog()
		{
			ModalColor = Color.Black;
			TextColor = SysColors.DialogTextColor;
		}

		protected override void Dispose( bool dispose )
		{
			if ( modalBackground != null )
			{
				modalBackground.Dispose();
			}
			base.Dispose( dispose );
		}

		protected override Shape CreateDefaultBackground()
		{
			// The background is a ContextMenuShape, which draws itself with a drop shadow.
			return new ContextMenuShape() { Color = Bridezo.Controls.SysColors.DialogColor };
		}

		protected override Shape CreateDefaultChrome()
		{
			return new BackgroundShape() { Texture = SysImages.TextBoxChrome, Style = RenderStyle.Edged };
		}


		public int ModalOpacity { get { return modalOpacity; } set { modalOpacity = ValidateOpacity( value ); } }

		/// <summary>
		/// The opacity of the dialog's background, 0 to 255.
		/// </summary>
		public int Alpha { get; set; }
		public Color ModalColor { get { return modalColor; } set { modalColor = value; } }

		protected override void ApplyStyle()
		{
			base.ApplyStyle();

			if ( Alpha > 0 && Background != null )
			{
				Background.Opacity = Alpha;
			}
			if ( ChromeColor.IsEmpty )
			{
				// Default chrome is white at alpha 160 when no style has supplied a chrome color.
				ChromeColor = ColorUtil.FromArgb( 160, 255, 255, 255 );
			}
		}

		public override void Show()
		{
			// Plain Show clears isModal, so OnVisibilityChanged leaves any backdrop alone.
			isModal = false;
			base.Show();
		}

		/// <summary>
		/// Shows the dialog modally; the handler gets the result once it is closed.
		/// </summary>
		public void ShowModal( Bridezo.UI.TransitionMask mode, DialogResultEventHandler handler )
		{
			onClose = handler;
			ShowModal();
		}

		public virtual void ShowModal()
		{
			isModal = true;

			if ( modalBackground == null )
			{
				// OnHidden sets this field back to null, so each modal showing builds a fresh
				// backdrop with the current ModalOpacity.
				modalBackground = new ModalBackground() { Opacity = modalOpacity };
			}
			modalBackground.Color = ModalColor;
			// Attached before base.Show so the backdrop is in place before the dialog appears.
			Bridezo.Core.Screen.Current.Attach( modalBackground );
			base.Show();
		}

		protected override void OnHidden()
		{
			if ( modalBackground != null )
			{
				Screen.Current.Detach( modalBackground );
				modalBackground.Dispose();
				modalBackground = null;
			}
			base.OnHidden();
			// Raised after cleanup and after the base hide logic, with whatever Result the dialog
			// holds at that moment.
			OnClosed( Result );
		}

		protected virtual void OnClosed( DialogResult result )
		{
			if ( onClose != null )
			{
				onClose( this, new DialogEventArgs() { Result = result } );
			}
			if ( Closed != null )
			{
				// Each listener call gets a new DialogEventArgs carrying the result.
				Closed( this, new DialogEventArgs() { Result = result } );
			}
		}

		protected override void OnVisibilityChanged()
		{
			if ( isModal && modalBackground != null )
			{
				// Scales the backdrop with the dialog's fade: opacity 128 at Visibility 0.5 gives
				// 64.
				modalBackground.Opacity = (int)( ModalOpacity * Visibility );
			}
			base.OnVisibilityChanged();
		}
	}
}
