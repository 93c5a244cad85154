/*
 * Models one labelled field of a password entry and tracks edits against a saved copy: value holds
 * the current text, undo the last saved text, and IsModified compares them. Undo rolls back, and
 * Save commits and tells the owning Password that its Items changed when the entity is marked
 * Modified. The label is fetched lazily by LabelId and supplies the field's name, type and display
 * order. TitlePasswordItem shows the password's own name as a read-only field.
 */
using System;
using Passwords.Biz;
using Bridezo.Controls;

namespace Passwords.Biz
{
	public class PasswordItem : Entity
	{
		/// <summary>
		/// Loads a stored field: value and undo start equal, so IsModified stays false until Value
		/// is set.
		/// </summary>
		public PasswordItem(int id, Password password, int labelId, string value)
			: base(id, "")
		{
			if (password == null)
			{
				throw new ArgumentNullException("password");
			}

			Password = password;
			LabelId = labelId;
			undo = value;
			this.value = value;

			IsEmpty = false;
		}

		/// <summary>
		/// Builds a blank field for a given label, which is kept so that Label needs no lookup.
		/// </summary>
		public PasswordItem(Password password, PasswordLabel label)
		{
			if (password == null)
			{
				throw new ArgumentNullException("password");
			}

			if (label == null)
			{
				throw new ArgumentNullException("label");
			}

			IsEmpty = true;
			Password = password;
			this.label = label;
			LabelId = label != null ? label.Id : 0;
		}

		public bool IsModified
		{
			get
			{
				return undo != value;
			}
		}

		public virtual bool IsReadonly
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Emptiness comes from Value alone; the setter stores nothing.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				return string.IsNullOrEmpty(Value);
			}
			set
			{
			}
		}

		public bool IsPassword
		{
			get
			{
				return ValueType == ItemType.Password || ValueType == ItemType.NumericPassword;
			}
		}

        public int LabelId
        {
            get; private set;
        }

		public override string Name
		{
			get
			{
				return Label.Name;
			}
			set
			{
				throw new System.NotSupportedException();
			}
		}

		public PasswordLabel Label
		{
			get
			{
				// Looked up once by LabelId and then cached in label.
				if (label == null)
				{
					label = Context.GetLabel(LabelId);
				}

				return label;
			}
		}

        public Password Password
        {
            get; private set;
        }

		public ItemType ValueType
		{
			get
			{
				return Label.ValueType;
			}
		}

		public int DisplayIndex
		{
			get
			{
				return Label.DisplayIndex;
			}
		}

		public virtual string Value
		{
			get
			{
				return value ?? string.Empty;
			}
			set
			{
				this.value = value;
				OnPropertyChanged("Value");
			}
		}

		public override void OnPropertyChanged(string propertyName)
		{
			IsEmpty = false;

			base.OnPropertyChanged(propertyName);
		}

		public virtual void Undo()
		{
			value = undo;
			EntityState = EntityState.Unchanged;
		}

		/// <summary>
		/// Notifies Password only when EntityState is Modified; for example, right after Undo sets
		/// it to Unchanged, a Save raises nothing.
		/// </summary>
		public virtual void Save()
		{
			undo = value;
			if (EntityState == EntityState.Modified && Password != null)
			{
				Password.OnPropertyChanged("Items");
			}
		}

		public void MakeEmpty()
		{
			Value = string.Empty;
			Save();
			IsEmpty = true;
		}

		protected string value;
		protected string undo;
		private PasswordLabel label;
	}

	public class TitlePasswordItem : PasswordItem
	{
		public TitlePasswordItem(Password password)
			: base(password, titleLabel)
		{
			value = password.Name;
			undo = value;
			IsEmpty = false;
		}

		public override bool IsReadonly
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Writes the edited text into Password.Name instead of raising an Items change.
		/// </summary>
		public override void Save()
		{
			Password.Name = Value;
			undo = Value;
		}

		private static readonly PasswordLabel titleLabel = new PasswordLabel(0, "Name", (int)ItemType.Name, -1);
	}
}
