/*
 * Holds one picker entry: a display name, a string value and an integer, plus a shared blank
 * instance.
 */
using Bridezo.Controls;

namespace Passwords.Models
{
	public class PickerData
	{
		public string Name;
		public string Value;
		public int IntVal { get; set; }

		public PickerData(string name, string value, int intval)
		{
			Name = name;
			Value = value;
			IntVal = intval;
		}

		public static readonly PickerData Empty = new PickerData("", "", 0);
	}
}
