using System.Collections.Generic;

namespace Passwords.Biz
{
	/// <summary>
	/// A named group of passwords that carries the labels its passwords are offered as fields.
	/// </summary>
	public class Category : Entity
	{
		private IList<PasswordLabel> labels;

		public Category(int id, string name)
			: base(id, name)
		{
		}

		public Category()
		{
			EntityState = EntityState.New;
		}

		/// <summary>
		/// Read afresh from the context's links on each call.
		/// </summary>
		public IList<Password> Passwords
		{
			get
			{
				return Context.GetPasswords(this);
			}
		}

		/// <summary>
		/// The context's labels of this category, until new ones are set for the next Save.
		/// </summary>
		public IList<PasswordLabel> Labels
		{
			get
			{
				return labels ?? Context.GetLabels(this);
			}
			set
			{
				labels = value;
				OnPropertyChanged("Labels");
			}
		}

		public bool ContainsLabel(PasswordLabel label)
		{
			return Labels.Contains(label);
		}

		public void Save()
		{
			Context.Save(this);
			labels = null;
			EntityState = EntityState.Unchanged;
		}

		public void Delete()
		{
			Context.Delete(this);
			EntityState = EntityState.Deleted;
		}
	}
}
