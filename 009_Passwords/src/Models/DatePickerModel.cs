/*
 * Builds the lists for a three-column date picker: years 1900 to 2099, the twelve month names of
 * the current UI culture, and the days of a given month labelled with weekday names. It also
 * converts between list positions and date values. The Get*Index methods search the culture's
 * short date pattern to find which column, 0 to 2, holds the day, month or year.
 */
namespace Passwords.Models
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    public class DatePickerModel
    {
        /// <summary>
        /// The format object is taken when the instance is created, and every list and column order
        /// uses that culture.
        /// </summary>
        private readonly DateTimeFormatInfo DateTimeFormat = CultureInfo.CurrentUICulture.DateTimeFormat;

        public List<PickerData> Years { get; private set; }
        public List<PickerData> Months { get; private set; }
        
        public DatePickerModel()
        {
            CreateMonths();
            CreateYears();
        }

        private void CreateYears()
        {
            List<PickerData> l = new List<PickerData>();
            // The upper bound is exclusive, giving 200 entries from 1900 through 2099. Index 0 is
            // 1900, matching GetYearFromIndex.
            for (int i = 1900; i < 2100; i++)
            {
                l.Add(new PickerData("", i.ToString(), i));
            }

            this.Years = l;
        }

        private void CreateMonths()
        {
            var names = DateTimeFormat.MonthNames;
            
            List<PickerData> l = new List<PickerData>();
            for (int i = 1; i <= 12; i++)
            {
                // MonthNames is zero-based, so month i uses names[i-1]. Only 12 entries are built,
                // although MonthNames has a 13th element.
                l.Add(new PickerData(names[i - 1], i.ToString(), i));
            }

            this.Months = l;
        }

        public List<PickerData> GetDays(int month, int year)
        {
            var dayNames = DateTimeFormat.DayNames;
            // DaysInMonth throws for a month outside 1 to 12. For example, February 2024 gives 29
            // entries, the first labelled with the weekday of 1 February.
            var count = DateTime.DaysInMonth(year, month);
            List<PickerData> l = new List<PickerData>();
            var d = new DateTime(year, month, 1);
           
            for (int i = 1; i <= count; i++)
            {
                // DayOfWeek runs from 0 for Sunday, the same order as DayNames, so the cast picks
                // the matching name.
                var dd = new PickerData(dayNames[(int)d.DayOfWeek], i.ToString(), i);
                d = d.AddDays(1);
                
                l.Add(dd);
            }

            return l;
        }

        public int GetYearFromIndex(int index)
        {
            // Inverse of GetIndexFromYear, with no range check; for example, index 124 gives 2024.
            return index + 1900;
        }

        public int GetIndexFromYear(int year)
        {
            return year - 1900;
        }

        public int GetMonthFromIndex(int index)
        {
            return index + 1;
        }

        public int GetIndexFromMonth(int month)
        {
            return month - 1;
        }

        public int GetIndexFromDay(int day)
        {
            return day - 1;
        }

        public int GetDayFromIndex(int index)
        {
            return index + 1;
        }

        public int GetDayIndex()
        {
            var pattern = this.DateTimeFormat.ShortDatePattern;

            var mIndex = pattern.IndexOf("m", StringComparison.InvariantCultureIgnoreCase);
            var yIndex = pattern.IndexOf("y", StringComparison.InvariantCultureIgnoreCase);
            var dIndex = pattern.IndexOf("d", StringComparison.InvariantCultureIgnoreCase);

            // The search ignores case. A letter missing from the pattern gets -1 and so counts as
            // first. For "dd.MM.yyyy" the day is first and this returns 0. For "M/d/yyyy" (m 0, d
            // 2, y 4) neither test holds, so it returns 1.
            if (dIndex < yIndex && dIndex < mIndex)
            {
                return 0;
            }
            
            if (dIndex >= yIndex && dIndex >= mIndex)
            {
                return 2;
            }
            
            return 1;
        }

        public int GetYearIndex()
        {
            var pattern = this.DateTimeFormat.ShortDatePattern;

            var mIndex = pattern.IndexOf("m", StringComparison.InvariantCultureIgnoreCase);
            var yIndex = pattern.IndexOf("y", StringComparison.InvariantCultureIgnoreCase);
            var dIndex = pattern.IndexOf("d", StringComparison.InvariantCultureIgnoreCase);

            // For "yyyy-MM-dd", y at 0 is before both others and this returns 0. For "M/d/yyyy", y
            // at 4 is last and this returns 2.
            if (yIndex < mIndex && yIndex < dIndex)
            {
                return 0;
            }
            
            if (yIndex >= mIndex && yIndex >= dIndex)
            {
                return 2;
            }
            
            return 1;
        }

        public int GetMonthIndex()
        {
            var pattern = this.DateTimeFormat.ShortDatePattern;

            var mIndex = pattern.IndexOf("m", StringComparison.InvariantCultureIgnoreCase);
            var yIndex = pattern.IndexOf("y", StringComparison.InvariantCultureIgnoreCase);
            var dIndex = pattern.IndexOf("d", StringComparison.InvariantCultureIgnoreCase);

            // For "M/d/yyyy", m at 0 is first and this returns 0. For "dd.MM.yyyy", m at 3 lies
            // between d at 0 and y at 6, so this returns 1.
            if (mIndex < yIndex && mIndex < dIndex)
            {
                return 0;
            }

            if (mIndex >= yIndex && mIndex >= dIndex)
            {
                return 2;
            }

            return 1;
        }
    }
}
