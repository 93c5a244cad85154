/*
 * Contract that lets outside code assign an integer identifier through SetId.
 */
namespace Passwords.Biz
{
	public interface IIdAccess
	{
		void SetId(int id);
	}
}
