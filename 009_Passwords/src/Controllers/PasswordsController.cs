/*
 * Keeps the three password lists of PasswordsPage (all, favourites and by category) in step with
 * data changes. The constructor builds each list controller through PasswordsControllerHelper from
 * the page's tab views. It subscribes to the add, delete and save events of Context.Current and to
 * the NewPassword command, and Dispose detaches them again. Inserts add to the all list and add
 * one CategorizedPassword row per category. Deletes remove from every list, and saves touch the
 * favourites only when the favourite flag changed.
 */
using System;
using Passwords.Biz;
using System.Linq;
using Bridezo.Controls;
using Bridezo.Controls.Forms;

using Passwords.Pages;

namespace Passwords.Controllers
{
	public class PasswordsController : IDisposable
	{
        public ListViewController<Bridezo.Controls.TitleDetailsImageItem, Password> 
            AllPasswordsController;

        public ListViewController
            <Bridezo.Controls.TitleDetailsImageItem, Password> 
                FavesPasswordsController;

        public PasswordsPage PasswordsPage
        {
            get; private set;
        }
        public ListViewController
            <Bridezo.Controls.TitleDetailsImageItem, CategorizedPassword> 
                CategoryPasswordController;

        public PasswordsController(PasswordsPage page)
        {
            PasswordsPage = page;
            PasswordsControllerHelper.PasswordsPage = 
                page;

            Context.Current.PasswordDeleted += OnPasswordDeleted;
            Context.Current.PasswordAdded 
                += OnPasswordInserted;
            Context.Current.PasswordSaved 
                += OnPasswordModified;

            PasswordCommands.NewPassword.Executed += OnNewPassword;

            var tab = page.TabView;
            AllPasswordsController = 
                PasswordsControllerHelper.InitializeAllPasswordsController(tab.AllListView);

            CategoryPasswordController 
                = PasswordsControllerHelper.InitializeCategoryPasswordsController(tab.CategoriesListView);

            FavesPasswordsController = 
                PasswordsControllerHelper.InitializeFavesController(tab.FavesListView);
        }

        public void Dispose()
        {
            // Skips the context events when Context.Current is null; the command handler is
            // detached either way.
            if (Context.Current != null)
            {
                Context.Current.PasswordAdded 
                    -= OnPasswordInserted;
                Context.Current.PasswordDeleted 
                    -= OnPasswordDeleted;
                Context.Current.PasswordSaved 
                    -= OnPasswordModified;
            }

            PasswordCommands.NewPassword.Executed -= OnNewPassword;
        }

        void OnFavoriteRemoved(object sender, PasswordEventArgs e)
        {
            int id = e.Password.Id;
            // Matches by Id, so a different Password instance with the same Id still finds the
            // listed row.
            var p = FavesPasswordsController.DataSource.FirstOrDefault(d => d.Id == id);
            
            if (p != null)
            {
                FavesPasswordsController.RemoveValue(p);
            }
        }

        void OnFavoriteAdded(object sender, PasswordEventArgs e)
        {
            int id = e.Password.Id;

            // Resets the source to Context.Current.Favorites, then adds the row for the entry
            // found there with the same Id; nothing is added if the Id is absent.
            FavesPasswordsController.DataSource = Context.Current.Favorites;
            var p = FavesPasswordsController.DataSource.FirstOrDefault(d => d.Id == id);

            if (p != null)
            {
                FavesPasswordsController.AddValue(p);
            }
        }

        void OnPasswordModified(object sender, PasswordEventArgs e)
        {
            var pwd = e.Password;

            // Only a change of the favourite flag matters here; other edits leave the lists
            // untouched.
            if (pwd.IsFavoriteModified)
            {
                if (pwd.IsFavorite)
                {
                    OnFavoriteAdded(sender, e);
                }
                else
                {
                    OnFavoriteRemoved(sender, e);
                }
            }
        }

        void OnPasswordInserted(object sender, PasswordEventArgs e)
        {
            var pwd = e.Password;
            AllPasswordsController.AddValue(pwd);
            
            // One row per category: a password in two categories yields two CategorizedPassword
            // rows.
            var catItems = from c in pwd.Categories select new CategorizedPassword(c, pwd);
            foreach (var item in catItems)
            {
                CategoryPasswordController.AddValue(item); 
            }
        }

        void OnPasswordDeleted(object sender, PasswordEventArgs e)
        {
            DeletePassword(e.Password);
        }

        void OnNewPassword(object sender, CommandEventArgs args)
        {
            // Opens the editor on a blank Password, sliding in from the bottom.
            EditDetailsPage page = new EditDetailsPage();
            page.Password = new Password();
            PasswordsPage.NavigateTo(page, PageTransitions.FromBottom);
        }

        void DeletePassword(Password password)
        {
            try
            {
                // Builds a CategorizedPassword for every category in the context, not only the
                // password's own, and asks the controller to remove each one.
                foreach (var cat in Context.Current.Categories)
                {
                    var item = new CategorizedPassword(cat, password);
                    CategoryPasswordController.RemoveValue(item);
                }

                AllPasswordsController.RemoveValue(password);
                FavesPasswordsController.RemoveValue(password);
            }
            catch (Exception exc)
            {
                MessageDialog.Show("Database Error", exc.Message);
            }
        }

		static Bridezo.Navigation.PageNavigator navigator = new Bridezo.Navigation.PageNavigator();    

	}
}
