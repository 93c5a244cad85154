/*
 * Lets the user pick either a full date or just a month and year with cyclic pickers laid out in a
 * grid, then writes the choice back to the current password item as a string. InitializePage
 * builds the pickers, hands them the model's month and year lists, shows today's date and lays out
 * the grid for the mode. SetDays keeps the three pickers in step, and GetDateFromPicker reads them
 * back through the model's index lookups. OnPasswordItemChanged parses the item's stored value
 * into the pickers, and OnOK formats the picked date back into the item before the base handler
 * runs.
 */
using System;
using Bridezo;
using Bridezo.Controls;
using Bridezo.Navigation;
using Bridezo.UI;
using Bridezo.Windows;
using Bridezo.Windows.Styles;
using Passwords.Biz;
using Passwords.Controls;
using Passwords.Models;

namespace Passwords.Pages
{
	/// <summary>
	/// Provides a date picker page.
	/// This page allows you to either pick a specific date or just a month and a year.
	/// </summary>
	public class DatePickerPage : ItemPickerPage
	{
		private DatePickerMode mode;

		Picker dayPicker;
		Picker monthPicker;
		Picker yearPicker;
		Grid grid;

		DatePickerModel model;

		private DatePickerPage()
		{
			InitializePage();
		}

		public DatePickerPage(DatePickerMode mode)
		{
			this.mode = mode;
			InitializePage();
		}

		/// <summary>
		/// Gets or sets the mode for the picker.
		/// </summary>
		public DatePickerMode Mode
		{
			get
			{
				return mode;
			}
			private set
			{
				if (mode != value)
				{
					mode = value;
					ArrangeGrid();
				}
			}
		}

		/// <summary>
		/// Gets or sets the date or month/year that is currently shown to the user
		/// </summary>
		public DateTime Date
		{
			get { return GetDateFromPicker(); }
			set { SetPickerDate(value); }
		}

		private void SetPickerDate(DateTime value)
		{
			SetDays(value.Year, value.Month, value.Day);
		}

		private DateTime GetDateFromPicker()
		{
			int year = model.GetYearFromIndex(yearPicker.SelectedItemIndex);
			int month = model.GetMonthFromIndex(monthPicker.SelectedItemIndex);
			// In MonthYear mode the day picker is ignored and the day is fixed at 1, so the result
			// is always the first of the picked month.
			int day = mode == DatePickerMode.Date ? model.GetDayFromIndex(dayPicker.SelectedItemIndex) : 1;

			return new DateTime(year, month, day);
		}

		protected override void Dispose(bool dispose)
		{
			base.Dispose(dispose);
		}

		private void InitializePage()
		{
			this.BackTransition = PageTransitionMode.Replace;
			this.Style = StylePool.DarkEditWindow;
			this.SetTransition(300, TransitionMask.CrossCut, TransitionMask.Diamonds);

			Title = "CHOOSE DATE";

			// The class style applies to all three pickers; IsCyclic lets each list wrap from its
			// last item back to its first.
			this.Styles.SetClass<Picker>(new PickerStyle()
			{
				ItemHeight = 140,
				Lens = Bridezo.Shapes.Shape.Empty,
				IsCyclic = true,
				Mode = PickerMode.Stretched,
				Margin = Margin.Zero,
				TextColor = PhoneColors.White,
			});


			this.model = new DatePickerModel();

			this.dayPicker = new Picker();
			this.monthPicker = new Picker();
			this.monthPicker.Margin = new Margin(0, 0, 0, 0);
			this.yearPicker = new Picker();
			this.grid = new Grid();
			this.grid.Margin = Margin.Zero;
			// These placements are temporary: ArrangeGrid at the end of this method clears the
			// grid and adds the pickers again to suit the mode.
			this.grid.AddControl(model.GetDayIndex(), dayPicker);
			this.grid.AddControl(model.GetMonthIndex(), monthPicker);
			this.grid.AddControl(model.GetYearIndex(), yearPicker);

			this.Controls.Add(grid);

			// Must run before Date is set, since SetDays looks up indices in the month and year
			// lists that BindModel assigns.
			BindModel();
			this.Date = DateTime.Now.Date;

			ArrangeGrid();
		}

		protected override void OnShown()
		{
			// Handlers are attached only when the page is shown, so selections made earlier, such
			// as the initial Date in InitializePage, do not enable saving.
			this.monthPicker.SelectedItemChanged += OnSelectedItemChanged;
			this.yearPicker.SelectedItemChanged += OnSelectedItemChanged;
			// A day change only enables saving; unlike month and year changes it does not rebuild
			// the day list.
			this.dayPicker.SelectedItemChanged += (s, e) =>
			{
				this.IsSaveEnabled = true;
			};

			base.OnShown();
		}

		private void ArrangeGrid()
		{
			switch (Mode)
			{
				case DatePickerMode.Date:
					ArrangeDate();
					break;
				case DatePickerMode.MonthYear:
					ArrangeMonthYear();
					break;
				default:
					throw new NotSupportedException();
			}
		}
		private void ArrangeDate()
		{
			var def = new GridDefinition();

			def.Columns.AddRange(new GridUnit[] { 2f, 2f, 2f });
			def.Rows.AddRange(new GridUnit[] { 1f });
			def.CreateAutoCells();

			this.grid.Controls.Clear();
			this.grid.Definition = def;
				
			this.grid.AddControl(model.GetDayIndex(), dayPicker);
			this.grid.AddControl(model.GetMonthIndex(), monthPicker);
			this.grid.AddControl(model.GetYearIndex(), yearPicker);
		}
		private void ArrangeMonthYear()
		{
			var def = new GridDefinition();

			// Outer columns of width 1 pad the centre, so month and year each take 2 of 6 width
			// units, as each picker does in Date mode (2+2+2).
			def.Columns.AddRange(new GridUnit[] { 1f, 2f, 2f, 1f });
			def.Rows.AddRange(new GridUnit[] { 1f });
			def.CreateAutoCells();

			this.grid.Controls.Clear();
			this.grid.Definition = def;

			this.grid.AddControl(1, monthPicker);
			this.grid.AddControl(2, yearPicker);
		}

		private void OnSelectedItemChanged(object sender, EventArgs e)
		{
			// A picker with no selection has a negative index; in that case the day list is not
			// rebuilt, but saving is still enabled.
			if (yearPicker.SelectedItemIndex >= 0 &&
				monthPicker.SelectedItemIndex >= 0 &&
				dayPicker.SelectedItemIndex >= 0)
			{
				int year = model.GetYearFromIndex(yearPicker.SelectedItemIndex);
				int month = model.GetMonthFromIndex(monthPicker.SelectedItemIndex);
				int day = model.GetDayFromIndex(dayPicker.SelectedItemIndex);

				// Rebuilds the day list for the new month and year, so its length follows the
				// chosen month.
				SetDays(year, month, day);
			}

			IsSaveEnabled = true;
		}
			
		private void BindModel()
		{
			dayPicker.GetVirtualItem += OnGetPickerItem;
			monthPicker.GetVirtualItem += OnGetPickerItem;
			yearPicker.GetVirtualItem += OnGetPickerItem;

			monthPicker.ItemsSource = model.Months;
			yearPicker.ItemsSource = model.Years;
		}
		private void SetDays(int year, int month, int day)
		{
			// first set the month
			monthPicker.SelectedItemIndex = model.GetIndexFromMonth(month);
			yearPicker.SelectedItemIndex = model.GetIndexFromYear(year);
			if (mode == DatePickerMode.Date)
			{
				// only change day picker in mode Date
				this.dayPicker.ItemsSource = model.GetDays(month, year);
				// The day list is replaced before the day is selected, so the index refers to the
				// new list.
				dayPicker.SelectedItemIndex = model.GetIndexFromDay(day);
			}
		}

		/// <summary>
		/// Each picker calls this for every value it displays; the value is wrapped in a
		/// DatePickerItem that serves as the visible container.
		/// </summary>
		private void OnGetPickerItem(object sender, PickerItemEventArgs e)
		{
			// create a new item and set the data
			DatePickerItem item = DatePickerItem.GetItem();
			item.DataValue = e.Value;
			e.Container = item;
		}

		protected override void OnPasswordItemChanged(PasswordItem item)
		{
			base.OnPasswordItemChanged(item);
			if (item != null)
			{
				switch (mode)
				{
					case DatePickerMode.Date:
						// The stored string is parsed with the format that matches the mode, the
						// same one OnOK uses to write it.
						this.Date = ValueUtil.StringToDate(item.Value);
						break;
					case DatePickerMode.MonthYear:
						this.Date = ValueUtil.StringToMonthYear(item.Value);
						break;
				}
				// New or empty items can be saved at once, so the user can accept the date shown
				// without touching a picker.
				if (item.IsNew || string.IsNullOrEmpty(item.Value))
				{
					IsSaveEnabled = true;
				}
			}
			else
			{
				// The time of day in Now is dropped, because SetDays uses only year, month and
				// day.
				Date = DateTime.Now;
			}
		}

		protected override void OnOK(object sender, CommandEventArgs e)
		{
			if (PasswordItem != null)
			{
				switch (mode)
				{
					case DatePickerMode.Date:
						// The value is written before base.OnOK runs, so the item already holds
						// the new string when the base handler finishes.
						PasswordItem.Value = ValueUtil.DateToString(this.Date);
						break;
					case DatePickerMode.MonthYear:
						PasswordItem.Value = ValueUtil.MonthYearToString(Date);
						break;
				}
			}

			base.OnOK(sender, e);
		}
	}
}
