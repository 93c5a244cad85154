/*
 * Pairs a category id with a label id; only the constructor sets them, so they never change.
 */
namespace Passwords.Biz
{
    public class CategoryLabel
    {
        public int CategoryId
        {
            get;
            private set;
        }

        public int LabelId
        {
            get;
            private set;
        }

        public CategoryLabel(int categoryId, int labelId)
        {
            CategoryId = categoryId;
            LabelId = labelId;
        }
    }
}
