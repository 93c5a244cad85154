/*
 * Each category is a navigation node that holds the shared list and its own position in it.
 * Previous and Next return the neighbours by index, or null at either end. The shared list is
 * built once, on the first read of Categories.
 */
using System.Collections.Generic;
using Bridezo.Controls;

namespace Passwords.Models {
	public partial class CategoryModel : INavigationNode {
		private static List<CategoryModel> staticCategories;
		public static List<CategoryModel> Categories {
			get {
				if (staticCategories == null) {
					staticCategories = CreateCategories();
				}
				return staticCategories;
			}
		}

		private IList<CategoryModel> categories;
		private int index;

		private CategoryModel(IList<CategoryModel> categories, int index){
			this.categories = categories;
			this.index = index;
		}

		public virtual void Dispose(){

		}

		protected virtual Control CreateControl(){
			return null;
		}

		#region INavigationNode Members

		INavigationNode INavigationNode.Previous {
			get {
				if (index <= 0)
					return null;
				return categories[index - 1];
			}
		}

		INavigationNode INavigationNode.Next {
			get {
				// In a list of 3 categories, the node at index 2 has no Next.
				if (index >= categories.Count - 1)
					return null;
				return categories[index + 1];
			}
		}

		#endregion
	}
}
