/*
 * Extension methods convert between strings and DateTime or int values, formatting with the
 * current UI culture's short patterns. The time and date parsers return DateTime.Now on empty or
 * unparseable input instead of throwing. StringToMonthYear and StrToInt can still throw.
 */
using System;
using System.Globalization;

namespace Passwords.Biz
{
    public static class ValueUtil
    {
        public static DateTime StringToTime(this String value)
        {
            if (String.IsNullOrEmpty(value))
                return DateTime.Now;

            try
            {
                return Convert.ToDateTime(value);
            }
            catch
            {
                return DateTime.Now;
            }
        }

        public static String TimeToString(this DateTime date)
        {
            String timePattern = CultureInfo.CurrentUICulture.DateTimeFormat.ShortTimePattern;

            return date.ToString(timePattern);
        }

        public static DateTime StringToDate(this String value)
        {
            if (String.IsNullOrEmpty(value))
                return DateTime.Now;

            DateTime date;
            try
            {
                // .Date drops the time of day, so a parsed value with a time part becomes midnight
                // of the same day.
                date = Convert.ToDateTime(value).Date;
            }
            catch
            {
                date = DateTime.Now;
            }

            return date;
        }

        public static String DateToString(this DateTime date)
        {
            String datePattern = CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern;
            // Forces a four-digit year: a pattern such as "M/d/yy" becomes "M/d/yyyy". A pattern
            // already containing yyyy, in any letter case, is left alone.
            if (datePattern.IndexOf("yyyy", StringComparison.OrdinalIgnoreCase) < 0)
                datePattern = datePattern.Replace("yy", "yyyy");

            return date.ToString(datePattern);
        }

        public static DateTime StringToMonthYear(this String value)
        {
            if (String.IsNullOrEmpty(value))
                return DateTime.Now;

            int len = value.Length;

            //try to convert by parser first
            try
            {
                // Five-character MM/yy input never goes to the parser. Other lengths try
                // DateTime.Parse first and reach the manual split below only if it throws.
                if (len != 5) //5 for now local can not support
                    return DateTime.Parse(value);
            }
            catch
            {
            }

            int month, year;
            switch (len)
            {
                case 5://MM/yy
                case 7://MM/yyyy
                    month = int.Parse(value.Substring(0, 2));
                    year = int.Parse(value.Substring(3));
                    // Two-digit years pivot at 43: "07/25" gives 2025 and "07/85" gives 1985.
                    // Four-digit years pass unchanged.
                    if (year < 43)
                        year += 2000;
                    else if (year < 100)
                        year += 1900;
                    return new DateTime(year, month, 1);
                default:
                    // Input that the parser rejected and that is neither 5 nor 7 characters long
                    // ends here.
                    throw new InvalidCastException();
            }
        }

        public static String MonthYearToString(this DateTime dateTime)
        {
            // Produces a 7-character MM/yyyy string such as "07/2025", which the length-7 branch
            // of StringToMonthYear accepts.
            return String.Format("{0:MM}/{0:yyyy}", dateTime);
        }

        public static int StrToInt(this String value)
        {
            if (string.IsNullOrEmpty(value))
                return 0;

            // Only null or empty maps to 0; non-numeric text throws from Convert.ToInt32.
            return Convert.ToInt32(value);
        }

        public static String IntToStr(this int value)
        {
            return value.ToString();
        }
    } // class ValueUtil
}
