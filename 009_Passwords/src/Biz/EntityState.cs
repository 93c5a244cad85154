/*
 * Four change states an entity can carry: Unchanged, Modified, New and Deleted.
 */
namespace Passwords.Biz
{
	public enum EntityState
	{
		Unchanged,
		Modified,
		New,
		Deleted,
	}
}
