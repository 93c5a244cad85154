/*
 * One label is edited in place. Setting Label keeps its type in oldType and fills the form; OK
 * writes the name and saves, and the bin asks before deleting. The type can differ from oldType on
 * going back, since the label itself is handed to LabelTypePickerPage, and OnBack then puts
 * oldType back. Leave clears label before leaving, so that if OnBack runs afterwards, it finds no
 * label to restore after a save or a delete.
 */
using Bridezo.Controls;
using Bridezo.Controls.Forms;
using Bridezo.Images;
using Bridezo.Shapes;
using Passwords.Biz;
using Passwords.Utils;

namespace Passwords.Pages
{
	/// <summary>
	/// Edits a label's name and type (chosen on LabelTypePickerPage); OK saves it, the recycle bin
	/// deletes it after a warning with the number of passwords that use it, Cancel takes the old
	/// type back.
	/// </summary>
	public class EditLabelDetailPage : Page
	{
		private readonly TextBox nameBox = new TextBox() { Margin = new Margin(12, 50, 12, null), Height = 64 };
		private readonly Button typeButton = new Button() { Margin = new Margin(12, 170, 12, null), Height = 64 };
		private readonly Toolbar toolbar = new Toolbar();
		private PasswordLabel label;
		private ItemType oldType;

		public EditLabelDetailPage()
		{
			Title = "EDIT LABEL";
			Styles = StylePool.Metro;
			Style = StylePool.EditWindow;
			Controls.Add(new Label("name") { Margin = new Margin(12, 0, 12, null), Height = 50, Font = FontCache.MediumRegularFont }, nameBox,
				new Label("type") { Margin = new Margin(12, 120, 12, null), Height = 50, Font = FontCache.MediumRegularFont }, typeButton);
			// OK is the first toolbar button; an empty name disables it.
			nameBox.TextChanged += (s, e) => toolbar.Buttons[0].Enabled = nameBox.Text != string.Empty;
			typeButton.Tap += (s, e) => NavigateTo(new LabelTypePickerPage() { Label = label }, PageTransitions.FromBottom);
			toolbar.AddButton(SysImages.Ok).Tap += (s, e) =>
			{
				label.Name = nameBox.Text;
				Context.Current.Save(label);
				Leave();
			};
			toolbar.AddButton(SysImages.RecycleBin).Tap += (s, e) =>
				MessageDialog.Show("Delete label?", label.Name + " is used by " + Context.Current.GetAssociatedPasswordCount(label) + " passwords; their fields of it will be deleted.",
					"Delete", "Cancel", () =>
					{
						Context.Current.Delete(label);
						Leave();
					}, null);
			toolbar.AddButton(SysImages.Cancel, BackCommand);
			Toolbar = toolbar;
		}

		public PasswordLabel Label
		{
			get { return label; }
			set
			{
				label = value;
				oldType = value.ValueType;
				nameBox.Text = value.Name ?? string.Empty;
				typeButton.Content = (Shape)value.ValueType.ToString();
				// The bin is the second button; it stays disabled while the label is new.
				toolbar.Buttons[1].Enabled = !value.IsNew;
			}
		}

		private void Leave()
		{
			label = null;
			GoBack();
		}

		protected override void OnBack(HandledEventArgs e)
		{
			if (label != null && label.ValueType != oldType)
			{
				label.ValueType = oldType;
				// Once its type is back, a stored label is set to Unchanged; a new label keeps its
				// state.
				if (!label.IsNew)
					label.EntityState = EntityState.Unchanged;
			}
			base.OnBack(e);
		}

		public override object OnSaveViewState()
		{
			return new Bag() { Label = label, Name = nameBox.Text, OldType = oldType, Title = Title };
		}

		public override void OnLoadViewState(object viewState)
		{
			var bag = (Bag)viewState;
			// Label goes first because its setter overwrites the name box and oldType; the saved
			// text and type then replace them.
			Label = bag.Label;
			nameBox.Text = bag.Name;
			oldType = bag.OldType;
			Title = bag.Title;
		}

		private class Bag
		{
			public PasswordLabel Label;
			public string Name;
			public ItemType OldType;
			public string Title;
		}
	}
}
