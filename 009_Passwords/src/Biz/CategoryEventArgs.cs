/*
 * Event data that carries one category; only the constructor sets it.
 */
using System;

namespace Passwords.Biz
{
    public class CategoryEventArgs : EventArgs
    {
        public Category Category
        {
            get;
            private set;
        }

        public CategoryEventArgs(Category category)
        {
            Category = category;
        }
    }
}
