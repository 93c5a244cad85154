using Bridezo.Controls;
using Bridezo.Images;
using Passwords.Biz;
using Passwords.Utils;

namespace Passwords.Pages
{
	/// <summary>
	/// Edits a label's name; OK saves it.
	/// </summary>
	public class EditLabelDetailPage : Page
	{
		private readonly TextBox nameBox = new TextBox() { Margin = new Margin(12, 100, 12, null), Height = 64 };
		private PasswordLabel label;

		public EditLabelDetailPage()
		{
			Title = "EDIT LABEL";
			Style = StylePool.EditWindow;
			Controls.Add(new Label("Name") { Margin = new Margin(12, 50, 12, null), Height = 40, Font = FontCache.MediumRegularFont }, nameBox);
			var toolbar = new Toolbar();
			toolbar.AddButton(SysImages.Ok).Tap += (s, e) =>
			{
				label.Name = nameBox.Text;
				Context.Current.Save(label);
				GoBack();
			};
			toolbar.AddButton(SysImages.Cancel, BackCommand);
			Toolbar = toolbar;
		}

		public PasswordLabel Label
		{
			get { return label; }
			set
			{
				label = value;
				nameBox.Text = value != null ? value.Name : string.Empty;
			}
		}
	}
}
