using System;

namespace Passwords.Biz
{
	/// <summary>
	/// Base of every stored object: its key, its name and its state towards the database. A change
	/// reported through OnPropertyChanged turns an unchanged entity into a modified one, so that
	/// Context.Save writes it. Equality stays by reference: all items of one password share its Id.
	/// </summary>
	public abstract class Entity : IIdAccess
	{
		private string name;

		protected Entity()
		{
		}

		protected Entity(int id, string name)
		{
			Id = id;
			this.name = name;
		}

		public int Id
		{
			get;
			private set;
		}

		public virtual string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
				OnPropertyChanged("Name");
			}
		}

		public EntityState EntityState
		{
			get;
			set;
		}

		public bool IsNew
		{
			get
			{
				return EntityState == EntityState.New;
			}
		}

		public bool IsNewOrModified
		{
			get
			{
				return EntityState == EntityState.New || EntityState == EntityState.Modified;
			}
		}

		/// <summary>
		/// The context the entity was loaded from: the application's current one.
		/// </summary>
		public Context Context
		{
			get
			{
				return Context.Current;
			}
		}

		public virtual void OnPropertyChanged(string propertyName)
		{
			if (EntityState == EntityState.Unchanged)
			{
				EntityState = EntityState.Modified;
			}
		}

		/// <summary>
		/// Takes the key the database generated on insert.
		/// </summary>
		void IIdAccess.SetId(int id)
		{
			Id = id;
		}
	}
}
