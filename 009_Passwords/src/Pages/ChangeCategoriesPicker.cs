using System;
using System.Collections.Generic;
using System.Linq;
using Passwords.Biz;

namespace Passwords.Pages
{
	/// <summary>
	/// Chooses the categories of the password whose categories item it edits.
	/// </summary>
	public class ChangeCategoriesPicker : NewPasswordCategoriesPage
	{
		private PasswordItem passwordItem;

		/// <summary>
		/// Setting it selects the password's present categories.
		/// </summary>
		public PasswordItem PasswordItem
		{
			get { return passwordItem; }
			set
			{
				passwordItem = value;
				controller.DataSource = GetSource();
			}
		}

		protected override IEnumerable<CategorySelection> GetSource()
		{
			var selection = base.GetSource().ToArray();
			if (PasswordItem != null)
			{
				foreach (var s in selection)
					s.IsSelected = PasswordItem.Password.Categories.Contains(s.Category);
			}
			return selection;
		}

		protected override void OnSelect(object sender, EventArgs e)
		{
			if (PasswordItem != null)
			{
				PasswordItem.Password.Categories = (from s in Selection where s.IsSelected select s.Category).ToArray();
				PasswordItem.Password.OnPropertyChanged("Categories");
			}
			GoBack();
		}
	}
}
