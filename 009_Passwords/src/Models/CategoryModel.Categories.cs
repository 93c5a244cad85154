using System.Collections.Generic;
using Passwords.Biz;

namespace Passwords.Models {
	public partial class CategoryModel {
		/// <summary>
		/// One model for each category of the current context, linked in their order.
		/// </summary>
		private static List<CategoryModel> CreateCategories(){
			var list = new List<CategoryModel>();
			foreach (Category c in Context.Current.Categories)
				list.Add(new CategoryModel(list, list.Count));
			return list;
		}
	}
}
