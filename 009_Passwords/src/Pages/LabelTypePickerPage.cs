/*
 * Lists the possible value types sorted by name and lets the user pick one for a PasswordLabel.
 * Setting Label preselects the row that matches its current value type, and OnShown scrolls that
 * row into view. Tapping a row marks it selected, writes its type to the label and goes back; with
 * no label set, the tap only selects the row.
 */
namespace Passwords.Pages
{
	using System;
	using System.Linq;

	using Bridezo;
	using Bridezo.Controls;
	using Bridezo.Images;
	using Bridezo.OpenGL;
	using Bridezo.Shapes;
	using Bridezo.Windows;
	using Bridezo.Windows.Styles;

	using Passwords.Biz;
	using Passwords.Utils;

	public class LabelTypePickerPage : Page
	{
		
		private ItemType[] types = new[] {
			ItemType.Categories,
			ItemType.Date,
			ItemType.Decimal,
			ItemType.Memo,
			ItemType.MonthYear,
			ItemType.NumericPassword,
			ItemType.Password,
			ItemType.String,
			ItemType.Time,
		};
		
		private ItemType[] orderedTypes;

		public LabelTypePickerPage()
		{
			this.Styles = StylePool.Metro;
			
			this.Styles.SetClass<TextItem>(StylePool.TextItemStyle);

			this.Title = "CHOOSE LABEL TYPE";

			this.listview = new ListView {
				Margin = Bridezo.Controls.Margin.Zero,
			};

			this.Controls.Add(listview);
			
			this.controller = new ListViewController<TextItem, ItemType>(this.listview) {
				ItemHeight = 80,
			};

			controller.UpdateItem += controller_UpdateItem;
			controller.InitializeItem += controller_InitializeItem;

			// Sorting by the enum's name gives Categories, Date, Decimal, Memo, MonthYear,
			// NumericPassword, Password, String, Time, which is the order already listed. Row
			// indexes refer to this array, not to types.
			orderedTypes = types.OrderBy(x => x.ToString()).ToArray();

			controller.DataSource = orderedTypes;
		}

		public PasswordLabel Label
		{
			get { return this.label; }
			set
			{
				this.label = value;
				OnLabelChanged(value);
			}
		}

		private void OnLabelChanged(PasswordLabel value)
		{
			// A value type missing from the list makes IndexOf return -1, the same index used when
			// there is no label, so no row is selected.
			this.listview.SelectedItemIndex = (value != null) ? Array.IndexOf(orderedTypes, value.ValueType) : -1;
		}
		
		protected override void OnShown()
		{
			base.OnShown();
			
			var selectedItemIndex = this.listview.SelectedItemIndex;
			if (selectedItemIndex >= 0) {
				this.listview.BringItemIntoView(selectedItemIndex, true);
			}
		}

		private ListView listview;
		private ListViewController<TextItem, ItemType> controller;
		private PasswordLabel label;

		void controller_InitializeItem(object sender, ItemControlGeneratorEventArgs<TextItem> e)
		{
			e.Item.Tap += Item_Tap;
		}

		void Item_Tap(object sender, TapEventArgs e)
		{
			Item item = sender as Item;

			item.IsSelected = true;

			ItemType type = (ItemType)item.DataValue;
			
			if (this.label != null)
			{
				this.label.ValueType = type;

				this.GoBack();
			}
		}

		void controller_UpdateItem(object sender, ItemControlGeneratorEventArgs<TextItem> e)
		{
			e.Item.Text = e.Value.ToString();
		}
	}
}
