using System;
using Bridezo.Controls.Forms;
using Passwords.Biz;

namespace Passwords.Pages
{
	public static class Helper
	{
		/// <summary>
		/// Asks, then deletes the category and runs onDeleted.
		/// </summary>
		public static void DeleteCategory(Category category, Action onDeleted)
		{
			if (category == null)
				return;
			MessageDialog.Show("Delete category?", category.Name + " will be deleted.", "Delete", "Cancel", delegate
			{
				category.Delete();
				if (onDeleted != null)
					onDeleted();
			});
		}
	}
}
