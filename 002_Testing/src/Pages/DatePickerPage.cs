/*
 * A date selection page with day, month and year pickers placed in a three-column grid. The model
 * decides each picker's column and converts between list indices and date parts. The month and
 * year lists are bound once. The day list is rebuilt by SetDays from the current month and year,
 * both when Date is set and whenever the month or year selection changes. Picker rows are supplied
 * on demand through GetVirtualItem using pooled DatePickerItem cells, and disposing the page
 * disposes that pool.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

using Bridezo.Controls;
  using Bridezo.Controls.Toolbars;
  using Bridezo.OpenGL;
using Bridezo.Shapes;
using Bridezo.UI;
using Bridezo.Windows;
using Bridezo.Windows.Styles;

using Testing.Controls;
using Passwords.Models;

namespace Testing.Pages
{
    public class DatePickerPage : DemoWindowBase
    {
        #region Private Members
        Picker               dayPicker;
        Picker               monthPicker;
        Picker               yearPicker;
        Grid                 grid;
        DatePickerModel      model;
        Toolbar              toolbar;
        #endregion

        #region Constructors
        public DatePickerPage()
        {
            InitializePage();
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Reading Date builds a value from the three current selections through the model. Setting
        /// it goes through SetDays, so the day list is rebuilt for the new month and year.
        /// </summary>
        public DateTime Date
        {
            get { return GetDateFromPicker(); }
            set { SetPickerDate(value); }
        }
        #endregion

        #region Private Methods
        void SetPickerDate(DateTime value)
        {
            SetDays(value.Year, value.Month, value.Day);
        }

        DateTime GetDateFromPicker()
        {
            int year  = model.GetYearFromIndex(yearPicker.SelectedItemIndex);
            int month = model.GetMonthFromIndex(monthPicker.SelectedItemIndex);
            int day   = model.GetDayFromIndex(dayPicker.SelectedItemIndex);
            // The DateTime constructor throws for an impossible combination, so this relies on the
            // day list matching the selected month and year.
            return new DateTime(year, month, day);

        }

        protected override void Dispose(bool dispose)
        {
            base.Dispose(dispose);
            // The picker items are pooled, so the pool has to be disposed as well.
            DatePickerItem.DisposeItems();
        }
        void InitializePage()
        {
            SetTransition(300, TransitionMask.FadeIn | TransitionMask.SlideUp, TransitionMask.FadeOut | TransitionMask.SlideDown);
            Title = "CHOOSE DATE";
            // Registered before the pickers are created, so all three share this style: cyclic
            // lists with 140-pixel rows, no lens and white text.
            Styles.SetClass<Picker>(new PickerStyle() { ItemHeight = 140, Lens = Shape.Empty, IsCyclic = true, Mode = PickerMode.All, Margin = Margin.Zero, TextColor = PhoneColors.White });
            model = new DatePickerModel();
            dayPicker = new Picker();
            monthPicker = new Picker() { Margin = new Margin(0, 0, 0, 0) };
            yearPicker = new Picker();
            // Only the month and year pickers subscribe, because only those selections change
            // which days exist; a day change alone needs no rebuild.
            monthPicker.SelectedItemChanged +=OnSelectedItemChanged;
            yearPicker.SelectedItemChanged +=OnSelectedItemChanged;

            GridDefinition def = new GridDefinition();
            def.Columns.AddRange(new GridUnit[] { 2, 2, 2 });
            def.Rows.AddRange(new GridUnit[] { 1 });
            def.CreateAutoCells();
            grid = new Grid() { Margin = Margin.Zero, Definition = def };

            string longDatePattern = CultureInfo.CurrentUICulture.DateTimeFormat.LongDatePattern;
            Trace.WriteLine(longDatePattern);
            // The model's index for each part chooses the grid cell, so the column order comes
            // from the model rather than from the order of these calls.
            grid.AddControl(model.GetDayIndex(), dayPicker);
            grid.AddControl(model.GetMonthIndex(), monthPicker);
            grid.AddControl(model.GetYearIndex(), yearPicker);

            Controls.Add(grid);
            // Any existing toolbar is disposed before the new one replaces it.
            if(Toolbar != null)
            {
                Toolbar.Dispose();
            }
            toolbar          = new Toolbar();
			// Both buttons run BackCommand and simply leave the page.
			toolbar.Buttons.Add(new Button{ Content = "Done",   Command = BackCommand, Width = 200 });
			toolbar.Buttons.Add(new Button{ Content = "Cancel", Command = BackCommand, Width = 200 });
			Toolbar          = toolbar;
            // The month and year sources must be bound before Date is set, because SetDays selects
            // indices in those lists.
            BindModel();
            Date = DateTime.Now.Date;
        }
        private void OnSelectedItemChanged(object sender, EventArgs e)
        {
          // Acts only when all three pickers have a selection (index 0 or more), skipping changes
          // raised while a picker still has none, for example before the first day list exists.
          if (yearPicker.SelectedItemIndex >= 0 && monthPicker.SelectedItemIndex >= 0 && dayPicker.SelectedItemIndex >= 0)
          {
            int year = model.GetYearFromIndex(yearPicker.SelectedItemIndex);
            int month = model.GetMonthFromIndex(monthPicker.SelectedItemIndex);
            int day = model.GetDayFromIndex(dayPicker.SelectedItemIndex);
            // The current day is passed back so that it is selected again in the rebuilt day list.
            SetDays(year, month, day);
          }
        }

        protected override void OnShown()
        {
            base.OnShown();

        }


        void BindModel()
        {
            dayPicker.GetVirtualItem  += OnGetPickerItem;
            monthPicker.GetVirtualItem+= OnGetPickerItem;
            yearPicker.GetVirtualItem += OnGetPickerItem;
            monthPicker.ItemsSource = model.Months;
            yearPicker.ItemsSource  = model.Years;
        }
        void SetDays(int year, int month, int day)
        {
            // Month and year are selected first. The day list is then built from them, and only
            // after that is the day index set, so the index applies to the new list rather than
            // the old one.
            monthPicker.SelectedItemIndex          = model.GetIndexFromMonth(month);
            yearPicker.SelectedItemIndex           = model.GetIndexFromYear(year);
            dayPicker.ItemsSource                  = model.GetDays(month, year);
            dayPicker.SelectedItemIndex            = model.GetIndexFromDay(day);
        }
        void OnGetPickerItem (object sender, PickerItemEventArgs e)
        {
          // The cell comes from the shared pool and goes back to it when the picker releases it.
          DatePickerItem item = DatePickerItem.GetItem();
          item.DataValue = e.Value;
          e.Container = item;
        }
        #endregion
    }
}
