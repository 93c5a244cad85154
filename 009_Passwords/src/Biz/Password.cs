/*
 * Models a password entry that keeps a committed state alongside an edit buffer. Items is the
 * saved list, and EditItems is loaded lazily from Context for editing. Save writes the edit items
 * back and keeps only the non-readonly, non-empty ones as Items. It then persists through Context
 * and refreshes the undo snapshot of name and favourite flag. Undo reverts the edit items and
 * restores that snapshot, while Delete removes the entry through Context and drops every cached
 * collection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Bridezo;

namespace Passwords.Biz
{
  public class Password : Entity
  {
    /// <summary>
    /// Snapshot fields are set on load and after each successful Save, and Undo restores them.
    /// </summary>
    private bool isFavoriteUndo;
    private string nameUndo;
    private bool isFavorite;
    private EntityCollection<Category> categories;
    private EntityCollection<PasswordItem> items;
    private EntityCollection<PasswordItem> editItems;

    public Password(int id, string name, bool isFavorite)
      : base(id, name)
    {
      this.isFavorite = isFavorite;
      this.isFavoriteUndo = isFavorite;
      this.nameUndo = name;
    }

    public Password()
    {
      EntityState = EntityState.New;
    }


    public bool IsFavoriteModified
    {
      get { return isFavoriteUndo != isFavorite; }
    }
    public bool IsFavorite
    {
      get { return isFavorite; }
      set
      {
        isFavorite = value;
        OnPropertyChanged("IsFavorite");
      }
    }

    public IList<PasswordItem> Items
    {
      get
      {
        if (items == null)
        {
          // An entry that has no items yet starts with a single category item.
          var defaultItems = new PasswordItem[]{
            new CategoryPasswordItem(this)
          };
          items = new EntityCollection<PasswordItem>(this, "Items", defaultItems);
        }
        // Each read returns a new list sorted by DisplayIndex, so inserting into it does not
        // change the stored items; edits go through EditItems and AddItem instead.
        return items.OrderBy(i => i.DisplayIndex).ToList();
      }
      set
      {
        items = new EntityCollection<PasswordItem>(this, "Items", value);
      }
    }

    public IList<PasswordItem> EditItems
    {
      get
      {
        if (editItems == null)
        {
          editItems = new EntityCollection<PasswordItem>(this, "EditItems",
            Context.GetEditItems(this));
        }
        return editItems;
      }
    }
    public IList<Category> Categories
    {
      get
      {
        if (categories == null)
        {
          categories = new EntityCollection<Category>(this, "Categories",
            Context.GetCategories(this));
        }
        return categories;
      }
      set
      {
        categories = new EntityCollection<Category>(this, "Categories", value);
        // While an edit is in progress, changing categories commits the edit buffer to Items at
        // once, keeping the categories item even if it is read-only or empty, and drops the buffer
        // so the next EditItems read reloads it from Context.
        if (editItems != null)
        {
          UpdateEditItemsFromCategories();
        }
      }
    }

    private void UpdateEditItemsFromCategories()
    {
      Items = editItems.Where(i =>
          i.ValueType == ItemType.Categories ||
          (!i.IsReadonly && !i.IsEmpty)).OrderBy(i => i.DisplayIndex).ToArray();
      editItems = null;
    }
    public void Undo()
    {
      if (editItems != null)
      {
        foreach (var item in editItems)
        {
          item.Undo();
        }
      }
      // Dropping the cache makes the next Categories read reload them from Context; the edit
      // buffer stays in place after its items are undone.
      categories = null;
      isFavorite = isFavoriteUndo;
      Name = nameUndo;
      EntityState = EntityState.Unchanged;
    }

    public void Save()
    {
      // Items are rebuilt from the edit buffer before Context.Save so the stored state includes
      // the edits; the undo snapshot is updated only after Save returns.
      UpdateItems();
      Context.Save(this);
      nameUndo = Name;
      isFavoriteUndo = isFavorite;
      EntityState = EntityState.Unchanged;
    }

    public void UpdateItems()
    {
      if (editItems != null)
      {
        foreach (var item in editItems)
        {
          item.Save();
        }
        Items = editItems.Where(item => !item.IsReadonly && !item.IsEmpty).OrderBy(item => item.DisplayIndex).ToArray();
        editItems = null;
      }
    }

    public void Delete()
    {
      Context.Delete(this);
      categories = null;
      items = null;
      editItems = null;
      EntityState = EntityState.Deleted;
    }

    internal IEnumerable<PasswordItem> GetItemsToView()
    {
      return Items.Where(i => !i.IsEmpty);
    }

    /// <summary>
    /// Builds one bullet line per category with no trailing newline; an entry with no categories
    /// gives an empty string.
    /// </summary>
    public string CategoriesToString()
    {
      StringBuilder s = new StringBuilder();
      foreach (var cat in Categories)
      {
        if (s.Length > 0)
          s.AppendLine();
        s.AppendFormat("\u2022 {0}", cat.Name);

      }
      return s.ToString();
    }

    public void AddItem(PasswordItem item)
    {
      int insertIndex = GetInsertIndex(item.DisplayIndex);
      this.EditItems.Insert(insertIndex, item);
    }

    /// <summary>
    /// Returns the first position, among all but the last edit item, whose DisplayIndex is greater
    /// than index, otherwise the position before the last item. Example: with indexes 0, 2, 5, 9,
    /// an index of 3 gives 2, and an index of 10 gives 3, so the last item stays last.
    /// </summary>
    private int GetInsertIndex(int index)
    {
      int n = this.EditItems.Count - 1;
      for (int i = 0; i < n; i++)
      {
        if (EditItems[i].DisplayIndex > index)
          return i;
      }
      return n;
    }
  }
}
