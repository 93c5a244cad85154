/*
 * Pairs a category with a password and counts two pairs as equal when both the category id and the
 * password id match, so pairs work as keys in hashed collections.
 */
namespace Passwords.Biz
{
    public class CategorizedPassword
    {
        public Password Password { get; private set; }

        public Category Category { get; private set; }

        public int CategoryId { get { return Category.Id; } }

        public CategorizedPassword(Category c, Password p)
        {
            Password = p;
            Category = c;
        }

        public override bool Equals(object obj)
        {
            var o = obj as CategorizedPassword;

            if (o == null)
            {
                return false;
            }

            return o.CategoryId == CategoryId && o.Password.Id == Password.Id;
        }

        public override int GetHashCode()
        {
            return CategoryId ^ Password.Id.GetHashCode();
        }
    }
}
