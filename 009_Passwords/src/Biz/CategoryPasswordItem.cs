namespace Passwords.Biz
{
	/// <summary>
	/// The field that shows a password's categories. Its label lives only in memory and sorts after
	/// every stored label, and its type (Categories) keeps it out of the stored items.
	/// </summary>
	public class CategoryPasswordItem : PasswordItem
	{
		public CategoryPasswordItem(Password password)
			: base(password, categoriesLabel)
		{
		}

		/// <summary>
		/// One bullet line per category of the password.
		/// </summary>
		public override string Value
		{
			get
			{
				return Password.CategoriesToString();
			}
			set
			{
				base.Value = value;
			}
		}

		private static readonly PasswordLabel categoriesLabel = new PasswordLabel(0, "Categories", (int)ItemType.Categories, int.MaxValue);
	}
}
