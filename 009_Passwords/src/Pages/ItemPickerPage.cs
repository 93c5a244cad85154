/*
 * Base page for editing a single password item, with an OK, delete and cancel toolbar. Setting
 * PasswordItem to a different item refreshes the toolbar: OK is enabled only for a new or modified
 * item, and delete only for a non-empty one. OnBack undoes pending changes to the item that is
 * still set. OnOK clears that reference before going back, so edits accepted with OK are not
 * undone there. Subclasses override OnOK to write their edited value into the item before calling
 * the base.
 */
namespace Passwords.Pages
{
	using Bridezo.Controls;
	using Bridezo.Controls.Forms;
	using Bridezo.Images;
	using Bridezo.Windows;

	using Passwords.Biz;

	public abstract class ItemPickerPage : Page
	{
		public ItemPickerPage()
		{
			this.Styles = StylePool.Metro;
			this.Style = StylePool.EditWindow;
			this.OKCommand.Executed += OnOK;
			this.CancelCommand.Executed += OnCancel;

			toolbar	= new Toolbar {
				Buttons = {
					new ToolbarButton {
						Content = SysImages.Ok,
						Command = this.OKCommand,
						Enabled = false,
					},
					new ToolbarButton {
						Content = SysImages.RecycleBin,
					},
					new ToolbarButton {
						Content = SysImages.Cancel,
						Command = this.CancelCommand,
					},
				}
			};

			this.Toolbar = toolbar;

			// Button 1 is the recycle-bin button; it has no command, so it is wired through its
			// Tap event.
			toolbar.Buttons[1].Tap += OnRecycle;
		}

		public bool IsSaveEnabled
		{
			get { return toolbar.Buttons[0].Enabled; }
			set
			{
				if (toolbar.Buttons != null &&
					toolbar.Buttons.Count > 0)
				{
					toolbar.Buttons[0].Enabled = value;
				}
			}
		}

		void OnRecycle(object sender, TapEventArgs e)
		{
			if (this.passwordItem != null)
			{
				MessageDialog.Show(
					"Delete " + this.passwordItem.Name + "?", 
					"", 
					"Delete", 
					"Cancel", 
					()=>{
						// A confirmed delete empties the item in place rather than removing it,
						// then leaves the page.
						this.passwordItem.MakeEmpty();
						this.GoBack();
					}, 
					null
				);
			}
		}
		
		protected override void Dispose(bool dispose)
		{
			this.OKCommand.Executed -= OnOK;
			this.CancelCommand.Executed -= OnCancel;
			
			base.Dispose(dispose);
		}
		
		public PasswordItem PasswordItem
		{
			get { return this.passwordItem; }
			set
			{
				if (this.passwordItem != value)
				{
					this.passwordItem = value;
					OnPasswordItemChanged(value);
				}
			}
		}
		
		protected virtual void OnOK(object sender, CommandEventArgs e)
		{
			this.passwordItem = null;
			GoBack();
		}

		protected override void OnBack(HandledEventArgs e)
		{
			if (this.passwordItem != null)
			{
				 this.passwordItem.Undo();
			}
			base.OnBack(e);
		}

		protected virtual void OnCancel(object sender, System.EventArgs e)
		{
			GoBack();
		}
		
		protected virtual void OnPasswordItemChanged(PasswordItem item)
		{
			IsSaveEnabled = (item != null && item.IsNewOrModified);
			toolbar.Buttons[1].Enabled = (item != null && !item.IsEmpty);
		}

		public override void OnExitApplication()
		{
			// On app exit, edits are kept as if OK were pressed, and the event args are null.
			OnOK(this, null);
		}

		private Toolbar toolbar;
		private PasswordItem passwordItem;
		
		protected readonly Command OKCommand = new Command();
		protected readonly Command CancelCommand = new Command();
	}
}
