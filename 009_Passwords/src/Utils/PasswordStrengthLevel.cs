/*
 * Four ordered strength grades, Weak to Strong, valued 0 through 3.
 */
namespace Passwords.Utils
{
	public enum PasswordStrengthLevel
	{
		Weak,
		Medium,
		Good,
		Strong,
	}
}
