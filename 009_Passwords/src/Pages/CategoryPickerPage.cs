/*
 * Lists all categories with their password counts and lets the user open one for editing, add a
 * new one from the toolbar, or delete one through a context menu. The list is bound to
 * Context.Current.Categories and listens for CategoryDeleted, so a deleted category leaves the
 * list; Dispose detaches that handler. The scroll position survives navigation through
 * OnSaveViewState and OnLoadViewState.
 */
using System;
using System.Drawing;

using Bridezo;
using Bridezo.Controls;
using Bridezo.Drawing;
using Bridezo.Extensions;
using Bridezo.Images;
using Bridezo.OpenGL;
using Bridezo.Shapes;
using Bridezo.Windows;
using Bridezo.Windows.Forms;
using Bridezo.Windows.Styles;
using Passwords.Biz;
using Passwords.Controls;
using Passwords.Utils;

namespace Passwords.Pages
{
	public class CategoryPickerPage : Page
	{
		public CategoryPickerPage()
		{
			InitializePage();
		}

        protected override void Dispose(bool dispose)
        {
            // Pairs with the subscription at the end of InitializePage.
            Context.Current.CategoryDeleted -= OnCategoryDeleted;
            base.Dispose(dispose);
        }
		
		private void InitializePage()
		{
			Title = "EDIT CATEGORIES";
            Label helpLabel = new Label
            {
                Style = StylePool.TitleLabel,
                Text = "categories",
                Margin = new Margin(20, 0, 20),
                Height = 72,
                Alignment = Alignment.Near,
                LineAlignment = Alignment.Center
            };

			// The top margin of 80 leaves room for the 72-high title label above the list.
			listView = new ListView
			{
				Margin = new Margin(20, 80, 10, 4)
			};
			
			Styles = StylePool.Metro;
			Style = StylePool.EditWindow;
			Controls.Add(listView, helpLabel);
			
			controller = new ListViewController<IndexItem, Category>(listView)
			{
				ItemHeight = 100
			};
			
			controller.ItemStyle = new TextItemStyle()
			{
			
				Font = FontCache.MediumRegularFont,
				Padding = new Margin(0, 0, 24)
			};
			
			controller.UpdateItem += controller_UpdateItem;
			controller.InitializeItem += controller_InitializeItem;

            itemContextMenu = new ContextMenu();
            // One menu is shared by all rows; controller_InitializeItem attaches it to each item.
            itemContextMenu.AddItem("Delete").Tap += OnDeleteCategory;
			
			Toolbar tb = new Toolbar();
			tb.AddButton(SysImages.Back, BackCommand);
            Button newCategoryButton = tb.AddButton(SysImages.Add);
            newCategoryButton.Tap += OnAddNewCategory;
			Toolbar = tb;

			controller.DataSource = Context.Current.Categories;

            Context.Current.CategoryDeleted += OnCategoryDeleted;
		}

        void OnCategoryDeleted(object sender, CategoryEventArgs e)
        {
            controller.RemoveValue(e.Category);
        }

        void OnDeleteCategory(object sender, TapEventArgs e)
        {
            // AnchorControl is the row the shared menu was opened from, and its DataValue is the
            // category.
            Item item = itemContextMenu.AnchorControl as Item;
            if (item != null)
            {
                Category category = item.DataValue as Category;
                // The list is not changed here; rows leave it only in OnCategoryDeleted, when the
                // context reports the deletion.
                Helper.DeleteCategory(category, null);
            }
        }

		void OnAddNewCategory(object sender, TapEventArgs e)
		{
			// A new, unsaved Category goes to the editor, which opens from the bottom with an add
			// title.
			Category category = new Category();
            EditCategoryPage page = new EditCategoryPage
                {
                    Category = category
                };
			page.Title = "ADD NEW CATEGORY";

			NavigateTo(page, PageTransitions.FromBottom);
		}

		void controller_InitializeItem(object sender, ItemControlGeneratorEventArgs<IndexItem> e)
		{
			var item = e.Item;
			item.Tap += Item_Tap;
            item.ContextMenu = itemContextMenu;
		}
		
		void Item_Tap(object sender, TapEventArgs e)
		{
			var item = sender as Item;
			var category = item.DataValue as Category;
            EditCategoryPage page = new EditCategoryPage
                {
                    Category = category
                };
				
			// Editing an existing category opens with a sideways shift, unlike the bottom slide
			// used for adding.
			NavigateTo(page, PageTransitions.ShiftLeft);
		}

		void controller_UpdateItem(object sender, ItemControlGeneratorEventArgs<IndexItem> e)
		{
			var item = e.Item;
			var category = e.Value as Category;

			item.Name = category.Name;
			// Index is set to the number of passwords in the category.
			item.Index = category.Passwords.Count;
		}

		public override object OnSaveViewState()
		{
			// Only the vertical scroll offset is kept, so returning to the page restores how far
			// the list was scrolled.
			return new Bag
			{
				YOffset = listView.YOffset
			};
		}

        public override void OnLoadViewState(object viewState)
        {
            // Any state that is not a Bag, including null, leaves the scroll position unchanged.
            Bag bag = viewState as Bag;
            if (bag != null)
            {
                listView.YOffset = bag.YOffset;
            }
        }

        private class Bag
        {
            public int YOffset;
        }

		private ListView listView;
		private ListViewController<IndexItem, Category> controller;
        private ContextMenu itemContextMenu;
	}
}
