/*
 * Builds a list view controller that shows a password's items as name/value rows. It applies a
 * shared item style and copies each item's name and value into its row on update. When read-only
 * is asked for, it marks each row read-only as the row is created. It binds the password's items
 * as the data source only when a password is given, so with null the controller comes back with no
 * data.
 */
namespace Passwords.Controllers
{
	using Bridezo;
	using Bridezo.Controls;
	using Bridezo.Shapes;
	using Bridezo.Windows.Styles;

	using Passwords.Biz;
	using Passwords.Images;
	using Passwords.Utils;

	public static class DetailControllerHelper
	{
		public static ListViewController<NameValueItem, PasswordItem> InitializeView(ListView listView, Password password, bool isReadOnly)
		{
			var controller = new ListViewController<NameValueItem, PasswordItem>(listView);

			SetStyles(controller);

			controller.UpdateItem += controller_UpdateItem;
			if (isReadOnly)
			{
				controller.InitializeItem += controller_InitializeItemReadonly;
			}

			if (password != null)
			{
				controller.DataSource = password.GetItemsToView();
			}
			return controller;
		}
		
		private static void controller_InitializeItemReadonly(object sender, ItemControlGeneratorEventArgs<NameValueItem> e)
		{
			e.Item.IsReadonly = true;
		}
		
		private static void SetStyles(ListViewController<NameValueItem, PasswordItem> controller)
		{
			controller.ItemStyle = new NameValueItemStyle {
				NameFontScaleFactor = 1f,
				ValueFont = FontCache.MediumRegularFont,
				Margin = new Margin(0, 0, 0, 24),
			};
		}

		static void controller_UpdateItem(object sender, ItemControlGeneratorEventArgs<NameValueItem> e)
		{
			NameValueItem i = e.Item;
			// The controller is typed on PasswordItem, so each value is expected to be one; the
			// next two lines read it without a null check.
			PasswordItem n = e.Value as PasswordItem;
			i.Name = n.Name;
			i.Value = n.Value;
		}
	}
}
