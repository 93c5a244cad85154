/*
 * Builds the choices for hour and minute pickers, each a PickerData holding two-digit text and its
 * number; for example, 7 becomes "07".
 */
using System.Collections.Generic;
using System.Data.SqlServerCe;

namespace Passwords.Models
{
    public class TimePickerModel
    {
        public List<PickerData> Hours
        {
            get; private set;
        }

        public List<PickerData> Minutes
        {
            get; private set;
        }

        public TimePickerModel()
        {
            Hours = new List<PickerData>(60);
            Minutes = new List<PickerData>(24);

            for (int i = 0; i < 60; i++)
            {
                Minutes.Add(new PickerData(string.Empty, string.Format("{0:D2}", i), i));
            }

            for (int i = 0; i < 24; i++)
            {
                // Hours reuses the first 24 minute entries, so both lists share those objects.
                Hours.Add(Minutes[i]);
            }
        }
    }
}
