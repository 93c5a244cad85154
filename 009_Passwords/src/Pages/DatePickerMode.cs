/*
 * Two picker modes: a full date, or month and year only.
 */
namespace Passwords.Pages
{
	public enum DatePickerMode
	{
		Date,
		MonthYear,
	}
}
