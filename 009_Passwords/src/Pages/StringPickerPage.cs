/*
 * Edits one password item's value as text inside a panel that can be rotated about the X axis.
 * Setting the item fills the caption with its name and the box with its value. OK, or the return
 * key, copies the text back into the item before the base page goes back. When the page is shown,
 * the box is focused with its text selected and the keyboard raised. After that, any text change
 * enables save. RotationProperty lets the angle be animated by name.
 */
namespace Passwords.Pages
{
	using System;

	using Bridezo;
	using Bridezo.Controls;
	using Bridezo.Shapes;
	using Bridezo.UI;
	using Bridezo.Controls.Base;
	using Bridezo.Windows;
	using Bridezo.Windows.Styles;

	using Passwords.Biz;
	using Passwords.Utils;

	public class StringPickerPage : ItemPickerPage
	{
		public StringPickerPage()
		{
			InitializePage();
		}

		/// <summary>
		/// Only this constructor can make the page numeric; the parameterless one leaves IsNumeric
		/// false.
		/// </summary>
		public StringPickerPage(bool isNumeric)
		{
			this.IsNumeric = isNumeric;
			InitializePage();
		}

		public bool IsNumeric { get; private set; }

		public float Rotation
		{
			get { return this.rotation.Angle; }
			set
			{
				if (this.rotation.Angle != value)
				{
					this.rotation.Angle = value;
					OnRotationChanged();
				}
			}
		}

		public override bool CanFocus { get { return false; } }

		private void InitializePage()
		{
			this.Title = "PASSWORDS < DETAILS < EDIT";
			this.Color = PhoneColors.Transparent;
			this.BackTransition = Bridezo.Navigation.PageTransitionMode.Receding;
			this.TransitionManager = PageTransitions.PageTransitionManager;

			// At 90 degrees about X the panel starts edge-on, until Rotation is changed.
			this.rotation = new RotateTransform {
				Axis = RotateAxis.X,
				Angle = 90f,
			};

			var top = 0;

			this.panel = new ScrollPanel {
				Margin = new Margin(0, top, 0, null),
				Height = 400,
				Color = PhoneColors.AlphaColor(PhoneColors.Dark, 250),
				Transformation = this.rotation,
				IsFocusable = false,
				Style = StylePool.EditWindow,
			};

			panel.TouchDown += (s, e) => e.FocusSet = true;

			this.Controls.Add(panel);

			this.label = new Label {
				Text = "Name:",
				AutoSize = true,
				TextColor = PhoneColors.Accent,
				Location = new System.Drawing.Point(10, 10),
			};

			this.textBox = new TextBox {
				Margin = new Margin(10, 64, 10, default(int?)),
				Height = 192,
				AutoHeight = true,
				Font = FontCache.MediumRegularFont,
				AcceptReturn = true,
				Watermark = new StringShape {
					Text = "Enter Text",
					Opacity = 160,
					Color = PhoneColors.Dark,
				},
			};

			textBox.KeyPress += textBox_KeyPress;

			panel.Controls.Add(label, textBox);
			
			// IsNumeric is set before InitializePage runs, so this check sees the constructor's
			// value and limits input to digits.
			if (this.IsNumeric)
			{
				this.textBox.AllowedCharacters = "0123456789";
			}
		}

		void textBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Return is handled here, so despite AcceptReturn it never inserts a line break and
			// acts as OK instead.
			if (e.KeyChar == '\n')
			{
				e.Handled = true;
				OnOK(this, null);
			}
		}

		protected override void OnOK(object sender, CommandEventArgs e)
		{
			if (PasswordItem != null)
			{
				PasswordItem.Value = this.textBox.Text;
			}
			base.OnOK(sender, e);
		}

		protected override void OnShown()
		{
			base.OnShown();

			this.textBox.PreLoad();
			this.textBox.Focus();
			this.textBox.SelectAll();

			// Subscribing only after the text is set and selected keeps the initial fill from
			// enabling save.
			this.textBox.TextChanged += textBox_TextChanged;
			this.IsKeyboardVisible = true;
		}

		void textBox_TextChanged(object sender, System.EventArgs e)
		{
			IsSaveEnabled = true;
		}

		protected override void OnPasswordItemChanged(PasswordItem item)
		{
			if (item != null)
			{
				this.label.Text = item.Name;
				this.textBox.Text = item.Value;
			} else
			{
				this.label.Text = "";
				this.textBox.Text = "";
			}
			base.OnPasswordItemChanged(item);
		}

		private RotateTransform rotation;
		private ScrollPanel panel;
		
		private Label label;
		private TextBox textBox;
		
		private void OnRotationChanged()
		{
			// Only the transformation is invalidated, so the panel redraws at the new angle.
			this.panel.Invalidate(Bridezo.Controls.InvalidationFlag.Transformation);
		}

		#region Property Accessors

		public static PropertyAccessor<StringPickerPage, float> RotationProperty =
			PropertyAccessor.Register<StringPickerPage, float>(
				"Rotation",
				c => c.Rotation,
				(c, v) => c.Rotation = v);

		#endregion
	}
}
