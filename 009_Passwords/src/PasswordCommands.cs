/*
 * Declares the app's password commands as shared static instances and attaches handlers to four of
 * them. Three of these handlers act on AppController.CurrentPassword: one toggles its favourite
 * flag and saves it, one saves it, and one deletes it after confirmation. The handlers are
 * attached in the static constructor, which runs before any member of the class is first used.
 * Commands created with RoutingStrategy.Bubble use that routing, and the rest use the Command
 * default.
 */
using System;
using Bridezo.Windows;
using Passwords.Biz;
using Passwords.Controllers;

namespace Passwords
{
	public static class PasswordCommands
	{
		public static readonly Command Password = new Command();
		public static readonly Command NewPassword = new Command(RoutingStrategy.Bubble);

		public static readonly Command FilterPasswords = new Command();
		public static readonly Command DeletePassword = new Command();
		public static readonly Command ChangeFave = new Command();
		public static readonly Command PasswordOK = new Command(RoutingStrategy.Bubble);

		public static readonly Command SavePassword = new Command();
		public static readonly Command EditPassword = new Command();
		public static readonly Command EditCategories = new Command(RoutingStrategy.Bubble);

		public static readonly Command Debug = new Command();

		public static readonly Command CategoryChosen = new Command();
		public static readonly Command ChangePassword = new Command(RoutingStrategy.Bubble );

		static PasswordCommands()
		{
			DeletePassword.Executed += OnDeletePassword;
			SavePassword.Executed += OnSavePassword;
			ChangeFave.Executed += OnChangeFave;
			ChangePassword.Executed += OnChangePassword;

		}

		static void OnChangePassword( object sender, Bridezo.Controls.CommandEventArgs e )
		{

		}

		static void OnChangeFave( object sender, Bridezo.Controls.CommandEventArgs e )
		{
			Password password = AppController.CurrentPassword;
			if( password != null )
			{
				// The flag is flipped before saving, so if Save throws, the object in memory keeps
				// the new value while the dialog reports the error.
				password.IsFavorite = !password.IsFavorite;
				try
				{
					password.Save();
				}
				catch( Exception ex )
				{
					Bridezo.Controls.Forms.MessageDialog.Show("Error", "Could not add or remove password " + password.Name + " from favorites.\n" + ex.Message, null, null);
				}
			}
		}

		static void OnSavePassword( object sender, Bridezo.Controls.CommandEventArgs e )
		{
			Password password = AppController.CurrentPassword;

			try
			{
				if( password != null )
				{
					password.Save();
				}
			}
			catch( Exception ex )
			{
				Bridezo.Controls.Forms.MessageDialog.Show("Could not save password", ex.Message);
			}
		}

		static void OnDeletePassword( object sender, Bridezo.Controls.CommandEventArgs e )
		{
			Password password = AppController.CurrentPassword;
			if( password != null )
			{
				// Deletion is handed to the dialog as a callback rather than run here. The
				// callback captures this password object, not the AppController property.
				Bridezo.Controls.Forms.MessageDialog.Show("Delete password?",
					password.Name + " will be deleted from your phone.", 
					"Delete", "Cancel",
					delegate { password.Delete(); });
			}
		}
	}
}
