/*
 * Edits one Password: a text box holds its name, and a list view shows its non-category items, an
 * "Add Categories" row when it has no categories, and a favorite check box. Assigning Password
 * rebuilds the list, and tapping an item opens a picker page chosen by the item's value type.
 * Adding a label goes through a label picker, which inserts the new item and opens its editor.
 * When Context.Current raises PasswordSaved, OnOk clears the password before going back so OnBack
 * skips Undo; any other back navigation with a password set calls Undo.
 */
using System;
using System.Drawing;
using System.Linq;

using Bridezo.Controls;
using Bridezo.Shapes;
using Bridezo.UI;
using Bridezo.Windows;
using Bridezo.Windows.Styles;
using Bridezo.Images;
using Bridezo.Navigation;
using Passwords.Biz;
using Passwords.Controllers;

using OutlineType = Passwords.OutlineType;
using Passwords.Utils;
using Bridezo.Controls.Base;

namespace Passwords.Pages
{
	public class EditDetailsPage : Page
	{
		public EditDetailsPage()
		{
			InitializePage();
		}

		/// <summary>
		/// Unsubscribes from the shared PasswordSaved event so a disposed page is not called on
		/// save; if a password is still set, nulling it also runs OnPasswordChanged, which clears
		/// AppController.CurrentPassword and the list source.
		/// </summary>
		protected override void Dispose(bool dispose)
		{
			if (Context.Current != null) {
				Context.Current.PasswordSaved -= OnOk;
			}
			Password = null;
			base.Dispose(dispose);
		}
		/// <summary>
		/// The setter compares references, so assigning the same instance again does not rebuild
		/// the list or reset the text box.
		/// </summary>
		public Password Password
		{
			get
			{
				return password;
			}
			set
			{
				if (!Object.ReferenceEquals(password, value))
				{
					password = value;
					OnPasswordChanged();
				}
			}
		}

		/// <summary>
		/// Static so that the static OnLabelChosen, running while the label picker is on top, can
		/// hand the new item to this page; BringItemIntoView consumes it and clears it.
		/// </summary>
		private static PasswordItem ItemToShow;

		private Password password;
		private ListView listView;
		private TextBox textBox;
		private Toolbar toolbar;

		private void InitializePage()
		{
			Styles = StylePool.Metro;

			BackTransition = PageTransitionMode.PopOut;
			SetTransition(350, TransitionMask.GoingOut | TransitionMask.Page, TransitionMask.GoingOut | TransitionMask.Page);

			this.Title = "PASSWORDS < DETAILS < EDIT";
			this.textBox = new TextBox
			{
				Margin = new Margin(6, 6, 6, null),
				Height = 64,
				AcceptReturn = false,
				Watermark = new StringShape
				{
					Text = "Enter name",
					Opacity = 140
				},
			};
			// Each keystroke writes the name into the password and enables Save only while the
			// text is non-empty.
			textBox.TextChanged += OnTextChanged;

			this.listView = new ListView
			{
				Margin = new Margin(0, 80, 0, 0),
				KeepItems = true,
				ItemHeight = 110
			};

			this.listView.GetVirtualItem += OnGetVirtualItem;
			this.listView.Styles.SetClass<TitleDetailsImageItem>(new TitleDetailsImageItemStyle
			{
				TitleFont = FontCache.MediumRegularFont,
				Margin = new Margin(0, 0, 24, 10)
			});
			Controls.Add(this.listView, this.textBox);
			this.toolbar = new Toolbar();
			this.toolbar.Styles.SetClass<MenuItem>(new TextItemStyle
			{
				Font = FontCache.MediumRegularFont,
				Padding = new Margin(20, 0, 20, 0)
			});

			// Save must stay the first button, because IsSaveEnabled reads and writes Buttons[0].
			this.toolbar.Buttons.Add(new ToolbarButton(Images.ImagePool.Save, PasswordCommands.SavePassword));
			this.toolbar.AddButton(SysImages.Add).Tap += OnAddLabel;
			this.toolbar.Buttons.Add(new ToolbarButton(SysImages.Cancel, Page.BackCommand));

			this.toolbar.AddMenuItem("Add Label").Tap += OnAddLabel;
			this.toolbar.AddMenuItem("Delete password", PasswordCommands.DeletePassword);
			this.toolbar.AddMenuItem("Change Categories").Tap += OnChangeCategories;
			this.Toolbar = toolbar;

			// Removed again in Dispose; OnOk runs on every save raised through Context.Current
			// while this page lives.
			Context.Current.PasswordSaved += OnOk;
			this.Style = StylePool.EditWindow;
		}

		/// <summary>
		/// Rows are the password's PasswordItem objects plus two sentinel objects matched by
		/// reference; any other value gets a 1-high empty row.
		/// </summary>
		private void OnGetVirtualItem(object sender, ItemEventArgs e)
		{
			var data = e.Value;
			if (data == categoryItem) {
				this.GetCategoryPasswordItem(e);
				return;
			}
			if (data is PasswordItem) {
				this.GetPasswordItem(e, data as PasswordItem);
				return;
			}
			if (data == isFaveItem) {
				this.GetFaveItem(e);
				return;
			}
			this.GetEmptyItem(e);
		}

		private void GetFaveItem(ItemEventArgs e)
		{
			ContainerItem item = new ContainerItem();
			CheckBox cb = new CheckBox
			{
				Margin = new Margin(8, 8, 8, null),
				Height = 64,
				Content = new StringShape { Text = "Is favorite", Font = FontCache.MediumRegularFont },
				IsChecked = password.IsFavorite
			};
			cb.CheckedChanged += cb_CheckedChanged;
			item.Control = cb;
			e.Item = item;
		}

		void cb_CheckedChanged(object sender, EventArgs e)
		{
			var s = sender as CheckBox;
			password.IsFavorite = s.IsChecked;
		}

		/// <summary>
		/// Sentinel markers placed in ItemsSource; only their reference identity is used, to pick
		/// the row built for them.
		/// </summary>
		private object categoryItem = new object();
		private object isFaveItem = new object();

		private void GetCategoryPasswordItem(ItemEventArgs e)
		{
			TitleDetailsImageItem item = new TitleDetailsImageItem();
			item.Tap += OnChangeCategories;
			item.Title = "Add Categories";
			item.TitleLineAlignment = Bridezo.OpenGL.Alignment.Center;
			item.Image = SysImages.Add;
			item.ImageBackground = SysImages.Circle;
			e.Item = item;
		}
		private void GetEmptyItem(ItemEventArgs e)
		{
			e.Item = new ContainerItem { AutoHeight = true, Height = 1};
		}

		private void GetPasswordItem(ItemEventArgs e, PasswordItem data)
		{
			TitleDetailsImageItem item = new TitleDetailsImageItem();
			item.Tap += OnItemTap;
			// An empty item shows an add icon on a circle with a centered title; a filled item
			// puts the title at the top with its value as details.
			item.Image = data.IsEmpty ? SysImages.Add : null;
			if (data.IsEmpty) {
				item.TitleLineAlignment = Bridezo.OpenGL.Alignment.Center;
				item.ImageBackground = SysImages.Circle;
			} else {
				item.TitleLineAlignment = Bridezo.OpenGL.Alignment.Top;
				item.ImageBackground = null;
			}
			item.Title = data.Name;
			item.Details = data.Value;

			e.Item = item;
		}

		private void OnTextChanged(object sender, EventArgs e)
		{
			this.IsSaveEnabled = !String.IsNullOrEmpty(this.textBox.Text);
			password.Name = textBox.Text;
		}

		private void OnAddLabel(object sender, EventArgs e)
		{
			LabelPickerPage labelPicker = new LabelPickerPage(this.Password);
			labelPicker.ItemChosen += OnLabelChosen;
			NavigateTo(labelPicker, PageTransitions.FromBottom);
		}

		/// <summary>
		/// Works only through the sender picker. A null SelectedLabel adds nothing and leaves the
		/// picker open; otherwise the new item is added to the picker's password, its editor is
		/// opened from the picker, and the picker is taken off the navigation stack.
		/// </summary>
		private static void OnLabelChosen(object sender, EventArgs e)
		{
			var picker = sender as LabelPickerPage;
			var label = picker.SelectedLabel;
			if (label != null) {
				var pw = picker.Password;
				var pwItem = new PasswordItem(pw, label);
				ItemToShow = pwItem;
				// The password from listview since all changes must happen on
				// that password object.
				pw.AddItem(pwItem);

				EditItem(pwItem, picker);
				
				picker.PageNavigator.RemoveFromStack(picker);
			}
		}

		protected override void OnShowing()
		{
			base.OnShowing();
			// Runs before the page appears, so an item added through the label picker is already
			// scrolled into view.
			this.BringItemIntoView();
		}

		protected override void OnShown()
		{
			base.OnShown();
			// Focus goes to the name box only when the name is empty.
			if (String.IsNullOrEmpty(textBox.Text)) {
				Schedule(this.textBox.SetFocus);
			}
		}

		private void BringItemIntoView()
		{
			if (ItemToShow != null) {
				var idx = this.listView.ItemsSource.IndexOf(ItemToShow);
				if (idx >= 0) {
					this.listView.BringItemIntoView(idx, false);
				}
				ItemToShow = null;
			}
		}

		public bool IsSaveEnabled
		{
			get
			{
				return this.toolbar.Buttons[0].Enabled;
			}
			set
			{
				if (this.IsSaveEnabled != value) {
					this.toolbar.Buttons[0].Enabled = value;
				}
			}
		}

		private void OnChangeCategories(object sender, TapEventArgs e)
		{
			// The category picker gets a new CategoryPasswordItem wrapping the whole password, not
			// one of the listed items.
			var catPicker = new ChangeCategoriesPicker
			{
				PasswordItem = new CategoryPasswordItem(password)
			};
			NavigateTo(catPicker, PageTransitions.FromBottom);
		}

		private void OnItemTap(object sender, TapEventArgs e)
		{
			Item item = sender as Item;
			var pwItem = item.DataValue as PasswordItem;
			EditItem(pwItem, this);
		}
		private static void EditItem(PasswordItem pwItem, Page root)
		{
			Page page = CreatePageFromItem(pwItem);
			root.NavigateTo(page, PageTransitionMode.FadeIn);
		}

		private static Page CreatePageFromItem(PasswordItem pwItem)
		{
			// Password and NumericPassword share PasswordPicker, Decimal uses StringPickerPage
			// with true, and any unlisted type falls back to a plain StringPickerPage.
			switch (pwItem.ValueType)
				{
				case ItemType.Password:
				case ItemType.NumericPassword:
					return new PasswordPicker(true) { PasswordItem = pwItem };
				case ItemType.Decimal:
					return new StringPickerPage(true) { PasswordItem = pwItem };
				case ItemType.Time:
					return new TimePicker() { PasswordItem = pwItem };
				case ItemType.Date:
					return new DatePickerPage(DatePickerMode.Date) { PasswordItem = pwItem };
				case ItemType.MonthYear:
					return new DatePickerPage(DatePickerMode.MonthYear) { PasswordItem = pwItem };
				case ItemType.Categories:
					return new ChangeCategoriesPicker() { PasswordItem = pwItem };
				default:
					return new StringPickerPage() { PasswordItem = pwItem };
				}
		}

		private void OnOk(object sender, EventArgs e)
		{
			password.Name = this.textBox.Text;
			// Prevent undo on Back-call when Save has succeeded to save.
			password = null;
			GoBack();
		}

		protected override void OnBack(HandledEventArgs e)
		{
			// Leaving without a successful save reverts the password's edits.
			if (password != null) {
				password.Undo();
			}
			base.OnBack(e);
		}

		/// <summary>
		/// For a password with non-category items A and B and no categories the list is
		/// [categoryItem, A, B, isFaveItem]; with categories it is [A, B, isFaveItem]. Setting the
		/// text box text fires OnTextChanged, which writes the same name back and updates Save.
		/// </summary>
		private void OnPasswordChanged()
		{
			AppController.CurrentPassword = password;
			if (password != null) {
				var items = password.EditItems
					.Where(c => !(c is CategoryPasswordItem))
					.Select(c => (object)c).ToList();
				if (password.Categories.Count == 0) {
					items.Insert(0, categoryItem);
				}
				items.Add(isFaveItem);
				this.listView.ItemsSource = items;
				textBox.Text = password.Name;
			} else {
				this.listView.ItemsSource = null;
			}
		}

		/// <summary>
		/// The typed name is kept apart from the password because the user may have typed it
		/// without the password's state matching.
		/// </summary>
		public override object OnSaveViewState()
		{
			return new Bag {
				YOffset = this.listView.YOffset,
				Password = this.password,
				name = this.textBox.Text,
			};
		}

		public override void OnLoadViewState(object viewState)
		{
			Bag b = viewState as Bag;
			if (b != null) {
				// Password must be set before the name, since assigning it overwrites the text box
				// with password.Name; the saved typed name then replaces it.
				this.Password = b.Password;
				this.listView.YOffset = b.YOffset;
				this.textBox.Text = b.name;
			}
		}

		private class Bag
		{
			public string name;
			public Password Password;
			public int YOffset;
		}
	}
}
