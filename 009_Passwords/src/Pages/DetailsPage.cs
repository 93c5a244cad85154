/*
 * Shows one password's details: a large title label over a list of name/value rows, with a toolbar
 * to go back, mark the password as a favorite, or edit it. Assigning Password is the entry point:
 * it records the current password, sets the title, builds the list controller and sets whether the
 * favorite button is enabled. Because the controller only exists after that assignment, Password
 * must be set before the page is shown. The page listens for the edit command and for password
 * deletion, and removes both handlers in Dispose. Its saved view state holds the password and
 * scroll offset so it can be rebuilt later.
 */
using System;

using Bridezo;
using Bridezo.Controls;
using Bridezo.Controls.Base;
using Bridezo.Controls.Forms;
using Bridezo.Images;
using Bridezo.Windows;
using Bridezo.UI;
using Passwords.Controllers;
using Passwords.Controls;
using System.Drawing;
using Passwords.Biz;
using Passwords.Utils;

namespace Passwords.Pages
{
	public class DetailsPage : Page
	{
		ListViewController<NameValueItem, PasswordItem> controller;
		ButtonBase addFaveButton;
		Password password;

		Toolbar toolbar;
		ListView listView;
		Label title;
		Label titleBackground;
		const int passwordTitleHeight = 80;

		/// <summary>
		/// Offset copied into titleTranslation whenever TitleTransformation changes, so the title
		/// can be moved without relayout.
		/// </summary>
		Point titleTransformation;
		/// <summary>
		/// Fraction of the page height by which the list is shifted upward.
		/// </summary>
		float viewTransformation = -1;
		TranslateTransform titleTranslation;
		TranslateTransform viewTranslation;

		public DetailsPage()
		{
			InitializePage();
		}

		protected override void Dispose(bool dispose)
		{
			PasswordCommands.EditPassword.Executed -= new EventHandler<CommandEventArgs>(OnEditPassword);
			if (Context.Current != null)
			{
				Context.Current.PasswordDeleted -= new EventHandler<PasswordEventArgs>(OnPasswordDeleted);
			}
			base.Dispose(dispose);
		}

		public Password Password
		{
			get { return password; }
			set
			{
				if (password != value)
				{
					password = value;
					OnPasswordChanged();
				}
			}
		}

		/// <summary>
		/// Registered accessor exposing TitleTransformation by name, so it can be read and set
		/// through the accessor's getter and setter.
		/// </summary>
		public static PropertyAccessor<DetailsPage, Point> TitleTransformationProperty =
			PropertyAccessor.Register<DetailsPage, Point>("TitleTransformation",
			ctrl => ctrl.TitleTransformation, (ctrl, v) => ctrl.TitleTransformation = v);

		public Point TitleTransformation
		{
			get { return titleTransformation; }
			set
			{
				if (titleTransformation != value)
				{
					titleTransformation = value;
					titleTranslation.X = value.X;
					titleTranslation.Y = value.Y;
					Invalidate((InvalidationFlag)32768);
				}
			}
		}

		/// <summary>
		/// Registered accessor exposing ViewTransformation by name, in the same way as
		/// TitleTransformationProperty.
		/// </summary>
		public static PropertyAccessor<DetailsPage, float> ViewTransformationProperty =
			PropertyAccessor.Register<DetailsPage, float>("ViewTransformation",
			ctrl => ctrl.ViewTransformation, (ctrl, v) => ctrl.ViewTransformation = v);

		public float ViewTransformation
		{
			get { return viewTransformation; }
			set
			{
				if (viewTransformation != value)
				{
					viewTransformation = value;
					// The fraction is scaled by the current height and negated. For example, 0.5
					// with Height 800 gives Y = -400, which lifts the list by half the page.
					viewTranslation.Y = -value * Height;
					Invalidate(InvalidationFlag.Transformation);
				}
			}
		}

		public string PasswordTitle
		{
			get { return title.Text; }
			set { title.Text = value; }
		}

		public ListView ListView { get { return listView; } }

		private void InitializePage()
		{
			BackTransition = Bridezo.Navigation.PageTransitionMode.Slide;
			KeepAlive = false;
			Styles = StylePool.Metro;
			SetTransition(350, (TransitionMask)5, TransitionMask.SlideRight);
			Title = "PASSWORDS < DETAILS";
			titleTranslation = new TranslateTransform();
			viewTranslation = new TranslateTransform();

			listView = new ListView()
			{
				StyleName = "PasswordDetails",
				Margin = new Margin(0, 96, 0, 0),
				Transformation = viewTranslation
			};

			title = new Label()
			{
				Margin = new Margin(10, 0, 0, null),
				Height = passwordTitleHeight,
				Font = FontCache.BigRegularFont,
				FontScale = 1.3f,
				Transformation = titleTranslation
			};

			titleBackground = new Label()
			{
				Margin = new Margin(0, 0, 0, null),
				Height = passwordTitleHeight,
				Visible = true
			};

			// The background and the title share passwordTitleHeight (80), and the list starts 96
			// below the top, so the rows begin beneath the title strip.
			Controls.Add(titleBackground, listView, title);

			toolbar = new Toolbar();
			toolbar.Buttons.Add(new ToolbarButton()
			{
				Content = SysImages.Back,
				Command = Page.BackCommand
			});

			// This button has no command. Its tap is handled by OnAddFave through addFaveButton.
			toolbar.Buttons.Add(new ToolbarButton()
			{
				Content = Images.ImagePool.AddFave
			});
			toolbar.Buttons.Add(new ToolbarButton()
			{
				Content = SysImages.Edit,
				Command = PasswordCommands.EditPassword
			});

			// Index 1 depends on the order of the three Add calls above: back, favorite, edit.
			addFaveButton = toolbar.Buttons[1];
			addFaveButton.Tap += new EventHandler<TapEventArgs>(OnAddFave);
			Style = StylePool.Window;
			Toolbar = toolbar;
			// Both subscriptions are removed again in Dispose, and the deletion handler also
			// removes itself when it runs.
			Context.Current.PasswordDeleted += new EventHandler<PasswordEventArgs>(OnPasswordDeleted);
			PasswordCommands.EditPassword.Executed += new EventHandler<CommandEventArgs>(OnEditPassword);
		}

		private void OnAddFave(object sender, TapEventArgs e)
		{
			// The flag is set before saving so that Save persists it. If Save throws, the flag is
			// reset and the button stays enabled.
			password.IsFavorite = true;
			try
			{
				password.Save();
				addFaveButton.Enabled = false;
			}
			catch (Exception ex)
			{
				password.IsFavorite = false;
				MessageDialog.Show("Error", "Could not add password " + password.Name + " to favorites.");
			}
		}

		private void OnEditPassword(object sender, CommandEventArgs e)
		{
			// The edit page receives the same Password instance, not a copy made here.
			EditDetailsPage editDetailsPage = new EditDetailsPage { Password = password };
			NavigateTo(editDetailsPage, PageTransitions.DetailsEditFlip);
		}

		protected override void OnShowing()
		{
			// Rebinds the rows each time the page appears, so changes made on the edit page are
			// shown. This throws if Password was never set, because controller is still null.
			controller.BindItems();
			base.OnShowing();
		}

		protected override void OnCommand(CommandEventArgs args)
		{
			Bridezo.Windows.Command command = args.Command as Bridezo.Windows.Command;
			if (command == PasswordCommands.DeletePassword)
			{
				// Attaches the shown password to the delete command so its handler knows which
				// password to remove.
				args.Object = Password;
			}
			base.OnCommand(args);
		}

		private void OnPasswordDeleted(object sender, PasswordEventArgs e)
		{
			// The handler unsubscribes before GoBack, so a later deletion event does not navigate
			// this page again.
			Context.Current.PasswordDeleted -= new EventHandler<PasswordEventArgs>(OnPasswordDeleted);
			GoBack();
		}

		protected override void OnHome(HandledEventArgs e)
		{
			// Leaving through Home switches the back transition from Slide to ShowAbove and keeps
			// the page from being retained.
			BackTransition = Bridezo.Navigation.PageTransitionMode.ShowAbove;
			KeepAlive = false;
			base.OnHome(e);
		}

		protected virtual void OnPasswordChanged()
		{
			AppController.CurrentPassword = password;
			PasswordTitle = password.Name;
			// A new controller is built on every change of password, and the previous one is
			// replaced.
			controller = DetailControllerHelper.InitializeView(ListView, password, true);
			addFaveButton.Enabled = !password.IsFavorite;
		}

		class Bag
		{
			public int YOffset;
			public Password Password;
		}

		public override object OnSaveViewState()
		{
			Bag bag = new Bag();
			bag.YOffset = listView.YOffset;
			bag.Password = password;
			return bag;
		}

		public override void OnLoadViewState(object viewState)
		{
			Bag bag = viewState as Bag;
			if (bag != null)
			{
				// Assigned through the property rather than the field, so OnPasswordChanged
				// rebuilds the rows before the scroll offset is restored.
				Password = bag.Password;
				listView.YOffset = bag.YOffset;
			}
		}
	}
}
