using System;
using System.Collections.Generic;
using System.Linq;
using Passwords.DAL;

namespace Passwords.Biz
{
    public class Context : IDisposable
    {
        List<Category> categories;
        List<Password> passwords;
        List<PasswordCategory> passwordCategories;
        List<CategoryLabel> categoryLabels;
        List<PasswordLabel> labels;

        private IDalContext context;

        /// <summary>
        /// Checks the password.
        /// It compares the password to the one set on the card
        /// </summary>
        /// <param name="password">The password.</param>
        /// <returns></returns>
        public static bool CheckPassword(string password)
        {
            return DalContext.CheckPassword(password);
        }

        /// <summary>
        /// Gets the current context associated with the app.
        /// Returns null is no context has been created yet
        /// </summary>
        /// <value>The current.</value>
        public static Context Current
        {
            get;
            private set;
        }

        /// <summary>
        /// Creates a new global context.
        /// Closes the current global context if one is open
        /// </summary>
        /// <param name="password">The password used to open the SD database card.</param>
        /// <returns></returns>
        public static Context Create(string password)
        {
            if (Current != null)
                Current.Dispose();

            Current = new Context(password);

            return Current;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Context"/> class.
        /// </summary>
        /// <param name="password">The password.</param>
        private Context(string password)
        {
            context = new DalContext(password);
            InitializeContext();
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            context.Dispose();
        }

        /// <summary>
        /// Initializes the context.
        /// Retrieves all data from the database and caches it.
        /// </summary>
        private void InitializeContext()
        {
            categories = context.GetCategories().ToList();
            passwords = context.GetPasswords().ToList();
            passwordCategories = context.GetPasswordCategories().ToList();
            categoryLabels = context.GetCategoryLabels().ToList();
            labels = context.GetLabels().OrderBy(l => l.DisplayIndex).ToList();
        }

        /// <summary>
        /// Gets the labels.
        /// </summary>
        /// <value>The labels.</value>
        public IList<PasswordLabel> Labels
        {
            get { return labels; }
        }

        /// <summary>
        /// Gets the categories.
        /// </summary>
        /// <value>The categories.</value>
        public IList<Category> Categories
        {
            get { return categories;}
        }

        /// <summary>
        /// Gets the passwords.
        /// </summary>
        /// <value>The passwords.</value>
        public IList<Password> Passwords
        {
            get { return passwords; }
        }

        /// <summary>
        /// Gets the favorites.
        /// </summary>
        /// <value>The favorites.</value>
        public IList<Password> Favorites
        {
            get { return GetFaves(); }
        }

        private IList<Password> GetFaves()
        {
            var c = from p in passwords
                    where p.IsFavorite == true
                    orderby p.Name
                    select p;

            return c.ToList();
        }

        /// <summary>
        /// Gets the categories.
        /// </summary>
        /// <param name="password">The password.</param>
        /// <returns></returns>
        public IList<Category> GetCategories(Password password)
        {
            if (password == null)
                throw new ArgumentNullException("password");

            var c = from cat in categories
                    where passwordCategories.Any(pc => pc.CategoryId == cat.Id && pc.PasswordId == password.Id)
                    select cat;

            return c.ToList();
        }

        /// <summary>
        /// Gets the passwords for a category.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <returns></returns>
        public IList<Password> GetPasswords(Category category)
        {
            if (category == null)
                throw new ArgumentNullException("category");

            var c = from p in passwords
                    where passwordCategories.Any(pc => pc.PasswordId == p.Id && pc.CategoryId == category.Id)
                    select p;

            return c.ToList();
        }

        public IList<PasswordLabel> GetLabels(Category category)
        {
            if (category == null)
                throw new ArgumentNullException("category");

            var c = from l in labels
                    where categoryLabels.Any(cl => cl.CategoryId == category.Id && cl.LabelId == l.Id)
                    select l;

            return c.ToArray();
        }

        public PasswordLabel GetLabel(int id)
        {
            return labels.FirstOrDefault(l => l.Id == id);
        }

        #region Save / Delete

        /// <summary>
        /// Saves the specified password.
        /// </summary>
        /// <param name="password">The password.</param>
        public void Save(Password password)
        {
            if (password == null)
                throw new ArgumentNullException("password");

            switch (password.EntityState)
            {
                case Biz.EntityState.New:
                    context.AddPassword(password);

                    passwords.Add(password);
                    UpdateLocalData();

                    OnPasswordAdded(password);
                    OnPasswordSaved(password);
                    break;

                case Biz.EntityState.Modified:

                    context.UpdatePassword(password);
        
                    UpdateLocalData();

                    OnPasswordSaved(password);
                    break;
            }
        }

        private void UpdateLocalData()
        {
            // get updated password categories
            passwordCategories = context.GetPasswordCategories().ToList();

            // force immediate sort on display name
            passwords.Sort((a, b) => string.Compare(a.Name, b.Name, true));
        }

        /// <summary>
        /// Deletes the specified password.
        /// </summary>
        /// <param name="password">The password.</param>
        public void Delete(Password password)
        {
            if (password == null)
                throw new ArgumentNullException("password");

            context.DeletePassword(password);

            passwords.Remove(password);
            UpdateLocalData();

            OnPasswordDeleted(password);
        }

        #endregion

        #region Edit Items

        /// <summary>
        /// Gets the edit items for a given paassword.
        /// the edit items are the unique labels in across all the categories associated
        /// with the password
        /// </summary>
        /// <param name="password">The password.</param>
        /// <returns></returns>
        public IList<PasswordItem> GetEditItems(Password password)
        {
            var lIds = from cl in categoryLabels
                       where password.Categories.Any(c => c.Id == cl.CategoryId)
                       select cl.LabelId;

            var i1 = from l in labels
                     where lIds.Contains(l.Id) &&
                           !password.Items.Any(i => i.LabelId == l.Id)
                     select new PasswordItem(password, l);

            return (from pi in i1.Union(password.Items)
                    orderby pi.DisplayIndex, pi.Name
                    select pi).ToList();
        }

        #endregion

        /// <summary>
        /// Gets the categorized passwords. 
        /// Makes copies of categories and their passwords for displaying
        /// in a remote service
        /// </summary>
        /// <returns></returns>
        public IEnumerable<CategorizedPassword> GetCategorizedPasswords()
        {
            return from c in categories
                   from p in c.Passwords
                   orderby c.Name, p.Name
                   select new { c, p }
                       into a
                       select new CategorizedPassword(a.c, a.p);
        }

        #region Static methods

        /// <summary>
        /// Closes the current global context
        /// </summary>
        public static void CloseCurrent()
        {
            if (Current != null)
            {
                Current.Dispose();
                Current = null;
            }
        }

        #endregion

        #region Save / Delete Category

        /// <summary>
        /// Saves the specified category.
        /// </summary>
        /// <param name="category">The category.</param>
        public void Save(Category category)
        {
            switch (category.EntityState)
            {
                case EntityState.New:
                    context.AddCategory(category);
                    
                    categories.Add(category);

                    break;

                case EntityState.Modified:
                    context.UpdateCategory(category); 

                    break;
            }

            // category labels are easy to update immediately because we have a copy of the whole list

            ModifyCategoryLabels(category);

            // keep sorted
            categories.Sort((a, b) => string.Compare(a.Name, b.Name, true));
        }

        private void ModifyCategoryLabels(Category category)
        {
            var l = from cl in categoryLabels
                    where cl.CategoryId != category.Id
                    select cl;

            l = l.Union(from ll in category.Labels
                        select new CategoryLabel(category.Id, ll.Id));

            categoryLabels = l.ToList();
        }

        /// <summary>
        /// Deletes the specified category.
        /// Will update all the local data as well
        /// </summary>
        /// <param name="category">The category.</param>
        public void Delete(Category category)
        {
            context.DeleteCategory(category);

            OnCategoryDeleted(category);

            // remove all label associations
            categoryLabels.RemoveAll(c => c.CategoryId == category.Id);

            // remove all password associations
            passwordCategories.RemoveAll(p => p.CategoryId == category.Id);

            Categories.Remove(category);

            // and the passwords' links to it
            foreach (var p in passwords)
                p.Categories = p.Categories.Where(c => c.Id != category.Id).ToArray();
        }

        #endregion

        #region Event handling

        protected void OnPasswordSaved(Password p)
        {
            if (PasswordSaved != null) PasswordSaved(this, new PasswordEventArgs(p));
        }

        protected void OnPasswordAdded(Password p)
        {
            if (PasswordAdded != null) PasswordAdded(this, new PasswordEventArgs(p));
        }

        protected void OnPasswordDeleted(Password p)
        {
            if (PasswordDeleted != null) PasswordDeleted(this, new PasswordEventArgs(p));
        }

        protected void OnCategoryDeleted(Category c)
        {
            if (CategoryDeleted != null) CategoryDeleted(this, new CategoryEventArgs(c));
        }

        public event EventHandler<PasswordEventArgs> PasswordSaved;
        public event EventHandler<PasswordEventArgs> PasswordAdded;
        public event EventHandler<PasswordEventArgs> PasswordDeleted;
        public event EventHandler<CategoryEventArgs> CategoryDeleted;

        #endregion

        #region Label Index handling

        /// <summary>
        /// Displays the index changed.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="newIndex">The new index.</param>
        public void DisplayIndexChanged(PasswordLabel label, int newIndex)
        {
            if (label == null)
                throw new ArgumentNullException("label");

            labels.Remove(label);

            newIndex = Math.Min(labels.Count, newIndex);

            labels.Insert(newIndex, label);

            for (int i = 0; i < labels.Count; i++)
            {
                labels[i].SetDisplayIndexInternal(i);
            }
        }

        #endregion

        #region Save / Delete / Associated Passwords

        /// <summary>
        /// Saves the specified label.
        /// </summary>
        /// <param name="label">The label.</param>
        public void Save(PasswordLabel label)
        {
            if (label == null)
                throw new ArgumentNullException("label");

            switch (label.EntityState)
            {
                case EntityState.New:
                    context.InsertLabel(label);
                    break;

                case EntityState.Modified:
                    if (label.IsIndexModified == false)
                        context.UpdateLabel(label);
                    break;
            }

            if (label.IsIndexModified || label.EntityState == EntityState.New)
            {
                DisplayIndexChanged(label, label.DisplayIndex);
                context.UpdateLabels(labels);
            }

            label.EntityState = EntityState.Unchanged;
            label.IsIndexModified = false;
        }

        /// <summary>
        /// Gets the associated password count.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <returns></returns>
        internal int GetAssociatedPasswordCount(PasswordLabel label)
        {
            if (label == null)
                throw new ArgumentNullException("label");

            var q = from p in passwords
                    from i in p.Items
                    where i.LabelId == label.Id
                    select p;

            return q.Count();
        }

        /// <summary>
        /// Deletes the specified label. Also removes the association to any categories
        /// that might reference that label.
        /// </summary>
        /// <param name="label">The label.</param>
        internal void Delete(PasswordLabel label)
        {
            if (label == null)
                throw new ArgumentNullException("label");

            context.DeleteLabel(label);

            // remove all associations to any categories
            categoryLabels.RemoveAll(c => c.LabelId == label.Id);

            // merge our local lists
            labels.Remove(label);

            // and the passwords' fields of it
            foreach (var p in passwords)
                p.Items = p.Items.Where(i => i.LabelId != label.Id).ToArray();
        }

        #endregion
    }

}
