/*
 * Picks a time with two cyclic vertical pickers for hours and minutes, separated by a colon label
 * in a five-column grid. When a PasswordItem is assigned, its value is parsed to a DateTime and
 * each picker's index is set to the hour and minute. OK writes the selection back as two-digit
 * "HH:MM" text before the base handling. Save is enabled for new or empty items, or once either
 * picker's selection changes after the page is shown.
 */
using System;
using Bridezo.Controls;
using Passwords.Biz;
using Bridezo.Windows.Styles;
using Bridezo.Shapes;
using Bridezo.Windows;
using System.Drawing;
using Passwords.Models;
using Passwords.Utils;

using OutlineType = Passwords.OutlineType;
using OutlinedLabel = Passwords.Controls.OutlinedLabel;
using Label = Bridezo.Controls.Label;

namespace Passwords.Pages
{
	public class TimePicker : ItemPickerPage
	{
		public TimePicker()
		{
			InitializePage();
		}

		private void InitializePage()
		{
			BackTransition = Bridezo.Navigation.PageTransitionMode.PopOut;
			Style = StylePool.DarkEditWindow;
			SetTransition(300, Bridezo.UI.TransitionMask.Page | Bridezo.UI.TransitionMask.GoingIn, Bridezo.UI.TransitionMask.Page | Bridezo.UI.TransitionMask.GoingOut);

			Title = "CHOOSE TIME";
			// This class style applies to both the hour and minute pickers.
			this.Styles.SetClass<Picker>(new PickerStyle{
				ItemHeight = 140,
				Lens = Shape.Empty,
				IsCyclic = true,
				Mode = PickerMode.Vertical,
				Margin = Margin.Zero,
				TextColor = PhoneColors.White});

			hourPicker = new Picker { Margin = Margin.Zero };
			minutePicker = new Picker { Margin = Margin.Zero };
			model = new TimePickerModel();
			grid = new Grid { Margin = Margin.Zero };
			ArrangeGrid();
			Controls.Add(this.grid);
		}

		/// <summary>
		/// Handlers are attached only here, so selections set before the page is shown, such as
		/// those in OnPasswordItemChanged, do not enable Save.
		/// </summary>
		protected override void OnShown()
		{
			base.OnShown();
			minutePicker.SelectedItemChanged += OnSelectionChanged;
			hourPicker.SelectedItemChanged += OnSelectionChanged;
		}

		private void OnSelectionChanged(object sender, EventArgs e)
		{
			IsSaveEnabled = true;
		}

		private void ArrangeGrid()
		{
			GridDefinition def = new GridDefinition();
			// Column weights 1 : 2 : 0.3 : 2 : 1 put the hour picker in column 1, the colon in 2
			// and minutes in 3, with the outer columns as side space.
			def.Columns.AddRange(new GridUnit[] { 1.0f, 2.0f, 0.3f, 2.0f, 1.0f });
			def.Rows.AddRange(new GridUnit[] { 1.0f });
			def.CreateAutoCells();
			this.grid.Controls.Clear();

			grid.Definition = def;
			this.grid.AddControl(1, this.hourPicker);
			this.grid.AddControl(3, this.minutePicker);
			this.grid.AddControl(2, new Label
			{
				Text = ":", 
				Font = FontCache.IndexFont,
				Margin = Margin.Centered,
				AutoSize = true
			});
			this.minutePicker.GetVirtualItem += OnGetPickerItem;
			this.hourPicker.GetVirtualItem += OnGetPickerItem;
		}

		protected override void OnPasswordItemChanged(PasswordItem item)
		{
			base.OnPasswordItemChanged(item);
			if (item != null) {
				DateTime time = ValueUtil.StringToTime(item.Value);
				minutePicker.ItemsSource = model.Minutes;
				hourPicker.ItemsSource = model.Hours;
				// Indices are taken straight from Minute and Hour, so the shown value matches only
				// while the model's lists run from 0 in order.
				minutePicker.SelectedItemIndex = time.Minute;
				hourPicker.SelectedItemIndex = time.Hour;
				if (item.IsNew || String.IsNullOrEmpty(item.Value)) {
					this.IsSaveEnabled = true;
				}
			}
		}

		protected override void OnOK(object sender, CommandEventArgs e)
		{
			int hour = hourPicker.SelectedItemIndex;
			int minute = minutePicker.SelectedItemIndex;
			// Nothing is saved while either picker has no selection (index -1); hour 7 and minute
			// 5 give "07:05".
			if (hour >= 0 && minute >= 0) {
				this.PasswordItem.Value = String.Format("{0:d2}:{1:d2}", hour, minute);
				base.OnOK(sender, e);
			}
		}

		private void OnGetPickerItem(object sender, PickerItemEventArgs e)
		{
			var item = Passwords.Controls.DatePickerItem.GetItem();
			item.Alignment = Bridezo.OpenGL.Alignment.Center;
			item.DataValue = e.Value;
			e.Container = item;
		}

		private Picker hourPicker;
		private Picker minutePicker;
		private TimePickerModel model;
		private Grid grid;
	}
}
