/*
 * Lets the user tick one or more categories and then starts a new password already placed in them.
 * GetSource turns Context.Current.Categories into a CategorySelection array that backs the
 * multiselect list. Item selection changes are copied into that array and enable the Select button
 * once anything is ticked. OnSelect builds a Password from the ticked categories, navigates to
 * EditDetailsPage and drops this page from the navigation stack. GetSource and OnSelect are
 * virtual, so subclasses can change the source or the action.
 */
using System;
using System.Linq;
using System.Data.SqlServerCe;
using System.Collections.Generic;

using Bridezo;
using Bridezo.Controls;
using Bridezo.Controls.Base;
using Bridezo.Extensions;
using Bridezo.Navigation;
using Bridezo.OpenGL;
using Bridezo.Shapes;
using Bridezo.UI;
using Bridezo.Windows;

using Passwords.Utils;
using Passwords.Controls;
using Passwords.Biz;

namespace Passwords.Pages
{
    public class NewPasswordCategoriesPage : Page
	{
		public NewPasswordCategoriesPage()
		{
			InitializePage();
		}

        protected IEnumerable<CategorySelection> Selection
        {
            get
            {
                return selection;
            }
        }

        protected int SelectedCategoryCount
        {
            get
            {
                // Zero until GetSource has filled the array.
                if (selection == null)
                {
                    return 0;
                }

                return selection.Count(x => x.IsSelected);
            }
        }

		private void InitializePage()
		{
            Title = "CHOOSE CATEGORIES";

            Style = StylePool.Window;
            SetTransition(350, TransitionMask.Left, TransitionMask.Left);
            
			listView = new ListView
			{
				Margin = Margin.Zero,
				Multiselect = true
			};

			Controls.Add(listView);
			
			controller = new ListViewController<PickerItem, CategorySelection>(listView);
			controller.InitializeItem += controller_InitializeItem;
            controller.UpdateItem += controller_UpdateItem;
			
			controller.DataSource = GetSource();

            // toolbar
            toolbar = new Toolbar();
            // Buttons[0] is Select; the Tap handler and the enabling code rely on this order.
            toolbar.Buttons.Add(new Button()
                {
                    Content = (Shape)"Select",
                    Width = 180
                });

            toolbar.Buttons.Add(new Button()
                {
                    Content = (Shape)"Cancel",
                    Width = 180,
                    Command = BackCommand
                });

            toolbar.Buttons[0].Tap += OnSelect;

			Toolbar = toolbar;
		}

        protected override void OnInitialized()
        {
            // Starts disabled because nothing is ticked yet; OnItemSelectionChanged turns it on.
            toolbar.Buttons[0].Enabled = false;
            base.OnInitialized();
        }

        protected virtual void OnSelect(object sender, EventArgs e)
        {
            // A deferred query over the shared array, read once by the loop below.
            var items = from c in selection where c.IsSelected select c.Category;
            Password p = new Password();

            foreach (var c in items)
            {
                p.Categories.Add(c);
            }

            EditDetailsPage editDetails = new EditDetailsPage
            {
                Password = p
            };

            // This page is taken off the stack both through the transition flag and through the
            // call that follows.
            NavigateTo(editDetails, PageTransitionMode.FowardInHistory | PageTransitionMode.RemoveFromStack);
            RemoveFromStack();
        }

        protected virtual IEnumerable<CategorySelection> GetSource()
        {
            // ToArray fixes the CategorySelection objects; a deferred query would build new ones
            // on each pass and lose IsSelected.
            selection = (from c in Context.Current.Categories
                         select new CategorySelection() {Category = c, IsSelected = false}).ToArray();

            return selection;
        }

		private void controller_InitializeItem(object sender, ItemControlGeneratorEventArgs<PickerItem> e)
		{
			var item = e.Item;
			
            item.TitleFont = FontCache.BigRegularFont;
            item.Height = 100;

            item.SelectionChanged += OnItemSelectionChanged;
		}

        void OnItemSelectionChanged(object sender, EventArgs e)
        {
            PickerItem item = sender as PickerItem;

            // Ignores changes from items with no Host, so only rows attached to the list update
            // the model.
            if (item.Host != null)
            {
                var categorySel = item.DataValue as CategorySelection;
                categorySel.IsSelected = item.IsSelected;
                // Ticking one category enables Select; unticking the last one disables it again.
                toolbar.Buttons[0].Enabled = SelectedCategoryCount > 0;
            }
        }

        protected override void OnShown()
        {
            base.OnShown();
        }

        void controller_UpdateItem(object sender, ItemControlGeneratorEventArgs<PickerItem> e)
        {
            var item = e.Item;
            var categorySel = e.Value as CategorySelection;

            // Sets the row's tick from the model, so the display follows the stored choice.
            item.IsSelected = categorySel.IsSelected;
            item.Title = categorySel.Category.Name;
        }

		protected ListViewController<PickerItem, CategorySelection> controller;

		private ListView listView;
		private Toolbar toolbar;
        private CategorySelection[] selection;

        /// <summary>
        /// Pairs a category with its tick state for the list.
        /// </summary>
        protected class CategorySelection
        {
            public Category Category;
            public bool IsSelected;
        }
	}
}
