namespace Passwords
{
	/// <summary>
	/// Named by the pages' using aliases; no member is used.
	/// </summary>
	public enum OutlineType
	{
	}
}
