/*
 * Edits a category's name and the set of labels it contains. When Category is assigned, every
 * label in the category's context is wrapped in a CheckedLabel that records whether the category
 * already holds it. The same wrappers feed two multiselect lists: one ordered by DisplayIndex, and
 * one alphabetical list grouped under the characters of az. Selecting a row writes IsChecked back
 * to the shared wrapper and rebinds that wrapper in the other list, so both tabs agree. OK stores
 * the checked labels in DisplayIndex order together with the typed name and saves; delete asks for
 * confirmation first. Category must be assigned before OK or "Uncheck all labels" is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Bridezo;
using Bridezo.Controls;
using Bridezo.Controls.Forms;
using Bridezo.Images;
using Bridezo.Windows;
using Bridezo.Windows.Styles;
using Passwords.Biz;
using Passwords.Controls;
using Passwords.Utils;
using Bridezo.Shapes;

namespace Passwords.Pages
{
	public class EditCategoryPage : Page
	{
		Toolbar toolbar;
		Category category;
		ListView azListView;
		ListView idxListView;
		ListViewController<PickerItem, CheckedLabel> azController;
		ListViewController<PickerItem, CheckedLabel> idxController;
		TabControl tabs;
		/// <summary>
		/// Group keys for the alphabetical list. Position 0, '#', collects names that do not start
		/// with an ASCII letter.
		/// </summary>
		private const string az = "#ABCDEFGHIJKLMNOPQRSTUVWXYZ";
		List<CheckedLabel> checkedLabels;
		TextBox textBox;

		public EditCategoryPage()
		{
			InitializePage();
		}

		public Category Category
		{
			get { return category; }
			set
			{
				if (category != value)
				{
					category = value;
					OnCategoryChanged();
				}
			}
		}

		public bool IsSaveEnabled
		{
			// Index 0 is the OK button, because it is added first in InitializePage. Index 1 is
			// the recycle-bin button.
			get { return toolbar.Buttons[0].Enabled; }
			set
			{
				if (IsSaveEnabled != value)
				{
					toolbar.Buttons[0].Enabled = value;
				}
			}
		}

		public bool IsDeleteEnabled
		{
			get { return toolbar.Buttons[1].Enabled; }
			set
			{
				if (IsDeleteEnabled != value)
				{
					toolbar.Buttons[1].Enabled = value;
				}
			}
		}

		private void OnCategoryChanged()
		{
			if (category != null)
			{
				checkedLabels = category.Context.Labels.OrderBy(l => l.Name).Select(
					l => new CheckedLabel() { Label = l, IsChecked = category.ContainsLabel(l) }).ToList();
				textBox.Text = category.Name;
				IsSaveEnabled = !string.IsNullOrEmpty(category.Name);
				// A category that has not been saved yet cannot be deleted.
				IsDeleteEnabled = !category.IsNew;
			}
			else
			{
				checkedLabels = null;
			}
			azController.DataSource = checkedLabels;
			// A deferred query over the same CheckedLabel objects, so checking a row in either
			// list changes the item seen by both.
			idxController.DataSource = checkedLabels != null ? checkedLabels.OrderBy(c => c.Label.DisplayIndex) : null;
		}

		private void InitializePage()
		{
			Title = "EDIT CATEGORY";
			this.Styles = StylePool.Metro;
			Style = StylePool.EditWindow;
			Styles.SetClass<PickerItem>(StylePool.DarkSelectionItem);
			textBox = new TextBox()
		   {
			   Margin = new Margin(10, 0, 10, null),
			   Height = 64,
			   Watermark = new StringShape()
			   {
				   Text = "Enter category name",
				   Opacity = 160,
				   Color = PhoneColors.Dark
			   }
		   };
			textBox.TextChanged += new EventHandler(textBox_TextChanged);

			tabs = new TabControl()
		   {
			   Margin = new Margin(0, 64, 0, 0),
			   TabSpace = 10,
		   };
			tabs.Styles.SetClass<Label>(StylePool.TitleLabel);
			Margin m = new Margin(20, 0, 20, 0);
			azListView = new ListView() { Margin = m, StyleName = "ListView", Multiselect = true };
			idxListView = new ListView() { Margin = m, StyleName = "ListView", Multiselect = true };
			azController = GenerateController(azListView);
			idxController = GenerateController(idxListView);
			tabs.SetPages(new TabPage(new Label("indexed "), idxListView),
				new TabPage(new Label("alphabetic "), azListView));
			Controls.Add(tabs, textBox);

			toolbar = new Toolbar();
			toolbar.Styles.SetClass<MenuItem>(new TextItemStyle() { Font = FontCache.MediumRegularFont, Padding = new Margin(20, 0, 20, 0) });
			Toolbar = toolbar;

			toolbar.AddButton(SysImages.Ok).Tap += new EventHandler<TapEventArgs>(OnOk);
			toolbar.AddButton(SysImages.RecycleBin).Tap += new EventHandler<TapEventArgs>(OnDeleteCategory);
			toolbar.AddButton(SysImages.Cancel, Page.BackCommand);

			toolbar.AddMenuItem("Uncheck all labels").Tap += new EventHandler<TapEventArgs>(OnUncheckAllLabels);
			toolbar.AddMenuItem("Create new label").Enabled = false;
			SetControllerIndex();
		}

		void textBox_TextChanged(object sender, EventArgs e)
		{
			// Save stays disabled while the name box is empty, matching the check made in
			// OnCategoryChanged.
			IsSaveEnabled = !string.IsNullOrEmpty(textBox.Text);
		}

		void OnUncheckAllLabels(object sender, TapEventArgs e)
		{
			// Changes the shared wrappers and then rebinds both lists so every row drops its
			// selection. This throws if no category was set, because checkedLabels is then null.
			foreach (var c in checkedLabels) c.IsChecked = false;
			azController.BindItems();
			idxController.BindItems();
		}

		protected virtual void OnDeleteCategory(object sender, TapEventArgs e)
		{
			// Deletion runs only in the callback of the "Delete" button. Cancel passes null and
			// does nothing. On success the page goes back; on failure an error is shown and the
			// page stays open.
			MessageDialog.Show("Delete Category?", category.Name + " will be deleted from your passwords.", "Delete", "Cancel", 
				() =>
				{
					try
					{
						category.Delete();
						GoBack();
					}
					catch (Exception ex)
					{
						NotifyErrorOnDelete();
					}
				}, null);
		}

		protected override void OnShown()
		{
			base.OnShown();
			// An unnamed category, such as a new one, opens with the name selected and the
			// keyboard shown, ready for typing.
			if (category != null && string.IsNullOrEmpty(category.Name))
			{
				textBox.Focus();
				textBox.SelectAll();
				IsKeyboardVisible = true;
			}
		}

		private void NotifyErrorOnDelete()
		{
			MessageDialog.Show("ERROR", "Could not delete category " + category.Name + ".");
		}

		class CheckedLabel
		{
			public PasswordLabel Label;
			public bool IsChecked;
		}

		protected virtual void OnOk(object sender, TapEventArgs e)
		{
			if (category != null)
			{
				try
				{
					// Labels and Name are written to the category before Save. If Save throws,
					// these in-memory changes remain, the error dialog is shown, and the page
					// stays open.
					category.Labels =
						checkedLabels.Where(cl => cl.IsChecked).OrderBy(cl => cl.Label.DisplayIndex).Select(cl => cl.Label).ToArray();
					category.Name = textBox.Text;
					category.Save();
					GoBack();
				}
				catch (Exception ex)
				{
					NotifyErrorOnSave();
				}
			}
		}

		private void NotifyErrorOnSave()
		{
			MessageDialog.Show("ERROR", "Could not save category " + category.Name + ".");
		}

		ListViewController<PickerItem, CheckedLabel> GenerateController(ListView listView)
		{
			var controller = new ListViewController<PickerItem, CheckedLabel>(listView) { ItemHeight = 80 };
			controller.UpdateItem += new EventHandler<ItemControlGeneratorEventArgs<PickerItem>>(controller_UpdateItem);
			controller.InitializeItem += new EventHandler<ItemControlGeneratorEventArgs<PickerItem>>(controller_InitializeItem);
			controller.GetDescriptorFromValue += new EventHandler<GroupDescriptorEventArgs<CheckedLabel>>(controller_GetDescriptorFromValue);
			controller.ItemStyle = new TextItemStyle()
			{
				Font = FontCache.BigRegularFont
			};
			return controller;
		}

		private void SetControllerIndex()
		{
			foreach (char c in az)
			{
				// Creates 27 group descriptors on the alphabetical controller, one per character
				// of az and in the same order. controller_GetDescriptorFromValue relies on that
				// order.
				azController.AddIndex(c.ToString());
			}
		}

		void controller_GetDescriptorFromValue(object sender, GroupDescriptorEventArgs<CheckedLabel> e)
		{
			string name = e.Value.Label.Name;
			// An empty name is treated as '#'. Otherwise the first character is upper-cased.
			char letter = Char.ToUpper(name.Length > 0 ? name[0] : '#');
			// IndexOf returns -1 for characters outside az, and Math.Max maps that to the '#'
			// group. For example, "gmail" gives 'G' at index 7, while "1pass" gives -1 and so goes
			// to group 0.
			int si = Math.Max(0, az.IndexOf(letter));
			e.Descriptor = e.GroupDescriptors[si];
		}

		void controller_InitializeItem(object sender, ItemControlGeneratorEventArgs<PickerItem> e)
		{
			PickerItem item = e.Item;
			item.SelectionChanged += new EventHandler(Item_SelectionChanged);
		}

		void Item_SelectionChanged(object sender, EventArgs e)
		{
			PickerItem item = sender as PickerItem;
			// Ignores selection changes from rows that are not initialized or have no host, so
			// only live rows write their state back.
			if (!item.IsInitialized || item.Host == null) return;
			CheckedLabel cl = item.DataValue as CheckedLabel;
			cl.IsChecked = item.IsSelected;
			// The list in the visible tab already shows the change, so only the row for the same
			// wrapper in the other list is rebound.
			if (tabs.Page.Container == idxListView)
				azController.BindValue(cl);
			else idxController.BindValue(cl);
		}

		void controller_UpdateItem(object sender, ItemControlGeneratorEventArgs<PickerItem> e)
		{
			CheckedLabel cl = e.Value as CheckedLabel;
			// Rows take their checked state from the shared wrapper each time they are bound,
			// which is how BindItems and BindValue update them.
			e.Item.IsSelected = cl.IsChecked;
			e.Item.Title = cl.Label.Name;
		}
	}
}
