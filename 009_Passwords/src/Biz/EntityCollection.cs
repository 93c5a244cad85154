/*
 * Keeps a list of entities and reports every change to its contents to an owning entity. Whenever
 * items are cleared, inserted, removed or replaced, the change happens first and then the owner
 * raises a property change under the collection's name.
 */
namespace Passwords.Biz
{
	using System.Collections.Generic;

	public class EntityCollection<T> : System.Collections.ObjectModel.Collection<T> where T : Entity
	{
		private Entity owner;
		private string collectionName;
	
		public EntityCollection(Entity owner, string name)
		{
			this.owner = owner;
			this.collectionName = name;
		}

		public EntityCollection(Entity owner, string name, IList<T> list)
			:base(list)
		{
			this.owner = owner;
			this.collectionName = name;
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			OnPropertyChanged();
		}

		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);
			OnPropertyChanged();
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			OnPropertyChanged();
		}

		protected override void SetItem(int index, T item)
		{
			base.SetItem(index, item);
			OnPropertyChanged();
		}

		/// <summary>
		/// The owner passed to the constructor must not be null, or the first change throws here.
		/// </summary>
		private void OnPropertyChanged()
		{
			owner.OnPropertyChanged(collectionName);
		}
	}
}
