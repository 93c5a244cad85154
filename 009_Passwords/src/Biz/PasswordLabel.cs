namespace Passwords.Biz
{
	/// <summary>
	/// The name, value type and display position of a password field.
	/// </summary>
	public class PasswordLabel : Entity
	{
		private ItemType valueType;
		private int displayIndex;

		/// <summary>
		/// The type comes as a number, as stored, and is kept as an ItemType.
		/// </summary>
		public PasswordLabel(int id, string name, int type, int index)
			: base(id, name)
		{
			valueType = (ItemType)type;
			displayIndex = index;
		}

		public PasswordLabel()
		{
			EntityState = EntityState.New;
		}

		public ItemType ValueType
		{
			get
			{
				return valueType;
			}
			set
			{
				valueType = value;
				OnPropertyChanged("ValueType");
			}
		}

		/// <summary>
		/// Setting it marks the index as moved, so that saving renumbers all labels.
		/// </summary>
		public int DisplayIndex
		{
			get
			{
				return displayIndex;
			}
			set
			{
				displayIndex = value;
				IsIndexModified = true;
				OnPropertyChanged("DisplayIndex");
			}
		}

		public bool IsIndexModified
		{
			get;
			internal set;
		}

		/// <summary>
		/// Renumbers the label without marking it as moved.
		/// </summary>
		public void SetDisplayIndexInternal(int index)
		{
			displayIndex = index;
		}
	}
}
