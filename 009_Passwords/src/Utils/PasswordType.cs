/*
 * Four password kinds: Alphanumeric, Alpha, Numeric and Complex, valued 0 through 3.
 */
using System.Windows.Forms;
using Passwords.Biz;
using Passwords.Pages;

namespace Passwords.Utils
{
	public enum PasswordType
	{
		Alphanumeric,
		Alpha,
		Numeric,
		Complex,
	}
}
