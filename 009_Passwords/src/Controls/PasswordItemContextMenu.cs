/*
 * The menu finds its password through the Item it is anchored to. Before a command goes on, it
 * stores that password as AppController.CurrentPassword and puts it in the command's arguments.
 * The favourite item's text is chosen again each time the menu shows.
 */
using Bridezo.Controls;
using Passwords.Biz;
using Passwords.Controllers;

namespace Passwords.Controls
{
    /// <summary>
    /// The menu of a password's row: edit, delete and favourite it through PasswordCommands, for
    /// the password of the row that it is shown for.
    /// </summary>
    public class PasswordItemContextMenu : ContextMenu
    {
        private readonly MenuItem faveItem;

        public PasswordItemContextMenu()
        {
            AddItem( "edit" ).Command = PasswordCommands.EditPassword;
            AddItem( "delete" ).Command = PasswordCommands.DeletePassword;
            faveItem = AddItem( "add to favorites" );
            faveItem.Command = PasswordCommands.ChangeFave;
            // Runs before each showing, so the text follows the row the menu is shown for; with no
            // password it offers to add.
            Showing += delegate
            {
                Password password = CurrentPassword;
                faveItem.Text = password != null && password.IsFavorite ? "remove from favorites" : "add to favorites";
            };
        }

        private Password CurrentPassword
        {
            get
            {
                Item item = AnchorControl as Item;
                return item != null ? PasswordsControllerHelper.GetPassword( item.DataValue ) : null;
            }
        }

        protected override void OnCommand( CommandEventArgs args )
        {
            AppController.CurrentPassword = CurrentPassword;
            args.Object = AppController.CurrentPassword;
            base.OnCommand( args );
        }
    }
}
