/*
 * Sets up the three password lists of the passwords page: all passwords under A-Z headers, the
 * passwords under their categories, and the favourites. A row shows the password's name, with the
 * filter's text marked, and its categories; a tap raises PasswordCommands.Password and a long
 * press opens the page's PasswordItemContextMenu, both for the row's password.
 */
using System;
using System.Linq;
using Bridezo.Controls;
using Passwords.Biz;
using Passwords.Images;
using Passwords.Pages;
using Passwords.Utils;

namespace Passwords.Controllers
{
    public static class PasswordsControllerHelper
    {
        private const string az = "#ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        public static PasswordsPage PasswordsPage { get; set; }

        /// <summary>
        /// The text marked in the rows' titles.
        /// </summary>
        public static string TextToHighlight { get; set; }

        public static ListViewController<TitleDetailsImageItem, Password> InitializeAllPasswordsController( ListView listView )
        {
            var controller = CreateController<Password>( listView );
            SetControllerAzIndex( controller );
            controller.DataSource = Context.Current.Passwords;
            return controller;
        }

        public static ListViewController<TitleDetailsImageItem, CategorizedPassword> InitializeCategoryPasswordsController( ListView listView )
        {
            var controller = CreateController<CategorizedPassword>( listView );
            foreach ( Category category in Context.Current.Categories )
                controller.AddIndex( category.Name );
            controller.GetDescriptorFromValue += ( s, e ) =>
                e.Descriptor = e.GroupDescriptors.FirstOrDefault( d => d.Name == e.Value.Category.Name );
            controller.DataSource = Context.Current.GetCategorizedPasswords();
            return controller;
        }

        public static ListViewController<TitleDetailsImageItem, Password> InitializeFavesController( ListView listView )
        {
            var controller = CreateController<Password>( listView );
            controller.DataSource = Context.Current.Favorites;
            return controller;
        }

        /// <summary>
        /// Puts the passwords under the letter their name begins with, or under # .
        /// </summary>
        public static void SetControllerAzIndex( ListViewController<TitleDetailsImageItem, Password> controller )
        {
            controller.GroupDescriptors.Clear();
            foreach ( char c in az )
                controller.AddIndex( c.ToString() );
            controller.GetDescriptorFromValue -= OnGetAzDescriptor;
            controller.GetDescriptorFromValue += OnGetAzDescriptor;
        }

        /// <summary>
        /// The password that a row's value stands for.
        /// </summary>
        public static Password GetPassword( object value )
        {
            CategorizedPassword categorized = value as CategorizedPassword;
            return categorized != null ? categorized.Password : value as Password;
        }

        private static void OnGetAzDescriptor( object sender, GroupDescriptorEventArgs<Password> e )
        {
            string name = e.Value.Name ?? string.Empty;
            int index = name.Length > 0 ? az.IndexOf( char.ToUpper( name[ 0 ] ) ) : 0;
            e.Descriptor = e.GroupDescriptors[ Math.Max( 0, index ) ];
        }

        private static ListViewController<TitleDetailsImageItem, T> CreateController<T>( ListView listView )
        {
            var controller = new ListViewController<TitleDetailsImageItem, T>( listView );
            controller.InitializeItem += OnInitializeItem;
            controller.UpdateItem += OnUpdateItem;
            return controller;
        }

        private static void OnInitializeItem( object sender, ItemControlGeneratorEventArgs<TitleDetailsImageItem> e )
        {
            e.Item.TitleFont = FontCache.BigRegularFont;
            e.Item.Command = PasswordCommands.Password;
            e.Item.CommandRaised += ( s, args ) => args.Object = GetPassword( ( (Item)s ).DataValue );
            if ( PasswordsPage != null )
                e.Item.ContextMenu = PasswordsPage.PasswordItemContextMenu;
        }

        private static void OnUpdateItem( object sender, ItemControlGeneratorEventArgs<TitleDetailsImageItem> e )
        {
            Password password = GetPassword( e.Value );
            TitleDetailsImageItem item = e.Item;
            item.Title = password.Name;
            item.Details = password.CategoriesToString();
            // the title and a line for each category inside the item's padding and gap, at least 96
            item.Height = Math.Max(96, 20 + item.TitleFont.CharHeight + password.Categories.Count * item.DetailsFont.CharHeight);
            item.Image = e.Value is CategorizedPassword ? ImagePool.CategoryItem : password.IsFavorite ? ImagePool.FaveItem : ImagePool.Item;
            item.Highlight = TextToHighlight;
        }
    }
}
