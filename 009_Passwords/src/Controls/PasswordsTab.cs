using Bridezo.Controls;
using Passwords.Utils;

namespace Passwords.Controls
{
    /// <summary>
    /// The three lists of the passwords page: all passwords, by category, and the favourites.
    /// </summary>
    public class PasswordsTab : TabControl
    {
        public PasswordsTab()
        {
            Margin = Margin.Zero;
            AllListView = new ListView() { Margin = Margin.Zero };
            CategoriesListView = new ListView() { Margin = Margin.Zero };
            FavesListView = new ListView() { Margin = Margin.Zero };
            SetPages( new TabPage( Header( "all" ), AllListView ),
                new TabPage( Header( "categories" ), CategoriesListView ),
                new TabPage( Header( "favorites" ), FavesListView ) );
        }

        public ListView AllListView { get; private set; }
        public ListView CategoriesListView { get; private set; }
        public ListView FavesListView { get; private set; }

        /// <summary>
        /// Shows the list that the filter narrows.
        /// </summary>
        public void GotoSearchPage()
        {
            Page = Pages[ 0 ];
        }

        private static Label Header( string text )
        {
            return new Label( text ) { Font = FontCache.BigRegularFont, FontScale = 1.2f };
        }
    }
}
