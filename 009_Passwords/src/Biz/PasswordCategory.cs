/*
 * Holds a password id and a category id, both set by the constructor and read-only from outside
 * the class.
 */
namespace Passwords.Biz
{
    public class PasswordCategory
    {
        public int PasswordId
        {
            get;
            private set;
        }

        public int CategoryId
        {
            get;
            private set;
        }

        public PasswordCategory(int passwordId, int categoryId)
        {
            PasswordId = passwordId;
            CategoryId = categoryId;
        }
    }
}
