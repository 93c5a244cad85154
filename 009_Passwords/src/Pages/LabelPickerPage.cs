/*
 * Page that lists password labels on two tabs, one sorted by name and grouped under a letter
 * index, the other sorted by DisplayIndex. Built without a password, it edits labels: tapping one
 * opens its detail page. Built with a password, it leaves out labels already used by that
 * password's edit items; when ItemChosen has a handler, a tap records SelectedLabel and raises the
 * event instead of opening the detail page. Every item shares one context menu whose Move entry
 * opens a LabelIndexPicker. The selected tab and both scroll offsets are saved and restored
 * through a private Bag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bridezo.Controls;
using Bridezo.Images;
using Passwords.Biz;
using Passwords.Controls;
using Bridezo.Windows.Styles;
using Passwords.Utils;

namespace Passwords.Pages
{
	public class LabelPickerPage: Page
	{
		/// <summary>
		/// A character's position in this string is also its group index, because
		/// SetControllerIndex adds the groups in this order; '#' at 0 catches names that do not
		/// start with A–Z.
		/// </summary>
		const string az = "#ABCDEFGHIJKLMNOPQRSTUVWXYZ";

		private ListView azListView;
		private ListView indexListView;
		private TabControl tab;
		private ListViewController<IndexItem, PasswordLabel> azController;
		private ListViewController<IndexItem, PasswordLabel> indexController;
		private ContextMenu itemMenu;
		private TabPage azPage;
		private TabPage indexPage;
		private EventHandler itemChosen;

		/// <summary>
		/// Password stays null, so SetDataSource shows every label.
		/// </summary>
		public LabelPickerPage()
		{
			this.Title = "EDIT LABELS";
			InitializePage();
		}

		public LabelPickerPage(Password password)
		{
			this.Title = "CHOOSE LABEL";
			this.Password = password;
			InitializePage();
		}

		protected override void Dispose(bool dispose)
		{
			base.Dispose(dispose);
		}

		public PasswordLabel SelectedLabel { get; set; }

		public Password Password { get; private set; }

		private void InitializePage()
		{
			this.Styles = StylePool.Metro;
			this.Style = StylePool.EditWindow;

			tab = new TabControl() { Margin = new Margin(0), TabSpace = 10 };
			var style = new LabelStyle() { Font = FontCache.BigRegularFont, FontScale = 1.5f, Margin = Margin.Centered };
			azListView = new ListView() { Margin = Margin.Zero };
			indexListView = new ListView() { Margin = Margin.Zero };
			azPage = new TabPage(new Label("alphabetic ") { Margin=Margin.Centered, Style=style }, azListView);
			indexPage = new TabPage(new Label("indexed ") { Margin = Margin.Centered, Style = style }, indexListView);
			tab.SetPages(azPage, indexPage);
			this.Controls.Add(tab);

			azController = new ListViewController<IndexItem, PasswordLabel>(azListView);
			azController.InitializeItem += controller_InitializeItem;
			azController.UpdateItem += controller_UpdateItem;
			azController.ItemHeight = 80;
			indexController = new ListViewController<IndexItem, PasswordLabel>(indexListView);
			indexController.InitializeItem += controller_InitializeItem;
			indexController.UpdateItem += controller_UpdateItem;
			indexController.ItemHeight = 80;
			tab.Page = azPage;
			// The letter groups and their lookup handler are registered here, before SetDataSource
			// assigns the data.
			SetControllerIndex();

			var tb = new Toolbar();
			Toolbar = tb;
			tb.AddButton(SysImages.Back, BackCommand);
			var add = tb.AddButton(SysImages.Add);
			add.Tap += OnAddLabel;

			itemMenu = new ContextMenu();
            var move = itemMenu.AddItem("Move");
            move.Tap += OnMoveItem;

            SetDataSource();
        }

        private void OnMoveItem(object sender, EventArgs e)
        {
            // AnchorControl is the item the shared menu was opened on; any other control type is
            // ignored.
            var item = this.itemMenu.AnchorControl as Item;
            if (item != null)
            {
                var label = item.DataValue as PasswordLabel;
                var lip = new LabelIndexPicker() { Label = label };
                NavigateTo(lip, PageTransitions.FromBottom);
            }
        }

        private void OnAddLabel(object sender, TapEventArgs e)
		{
			// With 5 labels the new one gets DisplayIndex 5, which is one past the end if the
			// existing indices run from 0 to 4.
			var label = new PasswordLabel() { DisplayIndex = Context.Current.Labels.Count };
			var page = new EditLabelDetailPage() { Label = label, Title= "ADD NEW LABEL" };
			NavigateTo(page, PageTransitions.FromBottom);
		}

		private void SetDataSource()
		{
			IEnumerable<PasswordLabel> labels = Context.Current.Labels;
			if (Password != null)
			{
				// Except uses PasswordLabel's equality to drop labels already on the password, and
				// the queries are deferred, so they reflect the collection at the time they are
				// enumerated.
				var borrowed = from i in Password.EditItems select i.Label;
				labels = labels.Except(borrowed);
			}
			// Labels with the same name are ordered by DisplayIndex.
			this.azController.DataSource = from l in labels orderby l.Name, l.DisplayIndex select l;
			this.indexController.DataSource = from l in labels orderby l.DisplayIndex select l;
		}

		private void SetControllerIndex()
		{
			// Adds 27 groups: '#' and then 'A' to 'Z'.
			foreach(char c in az)
				this.azController.AddIndex(c.ToString());
			this.azController.GetDescriptorFromValue += controller_GetDescriptorFromValue;
		}

		private void controller_GetDescriptorFromValue(object sender, GroupDescriptorEventArgs<PasswordLabel> e)
		{
			var n = e.Value.Name;
			// An empty name falls under '#'. For "bank", 'B' gives index 2. For "1pass", '1' is
			// not found, so -1 becomes 0 and the label goes under '#'.
			var ch = char.ToUpper(n.Length > 0 ? n[0] : '#');
			var index = az.IndexOf(ch);
			index = Math.Max(0, index);
			e.Descriptor = e.GroupDescriptors[index];
		}

		private void controller_UpdateItem(object sender, ItemControlGeneratorEventArgs<IndexItem> e)
		{
			var item = e.Item;
			var label = e.Value as PasswordLabel;
			item.Index = label.DisplayIndex;
			item.Name = label.Name;
		}

		private void controller_InitializeItem(object sender, ItemControlGeneratorEventArgs<IndexItem> e)
		{
			var item = e.Item;
            // Both lists use one menu instance, so OnMoveItem finds the item through
            // AnchorControl.
            item.ContextMenu = this.itemMenu;
			item.Tap += item_Tap;
		}

		private void item_Tap(object sender, EventArgs e)
		{
			var item = sender as Item;
			var label = item.DataValue as PasswordLabel;
			// SelectedLabel is set before the event is raised, so a handler can read it.
			this.SelectedLabel = label;
			if (this.itemChosen != null)
				this.itemChosen(this, EventArgs.Empty);
			else
			{
				var page = new EditLabelDetailPage() { Label = label };
				NavigateTo(page, PageTransitions.ShiftLeft);
			}
		}

		public override object OnSaveViewState()
		{
			// pageIndex is 0 for the alphabetic tab and 1 for the indexed tab.
			return new Bag()
			{
				pageIndex = this.tab.Page == this.azPage ? 0 : 1,
				azOffset = this.azListView.YOffset,
				indexOffset = this.indexListView.YOffset
			};
		}

		public override void OnLoadViewState(object viewState)
		{
			var bag = viewState as Bag;
			if (bag != null)
			{
				// Any value other than 0 selects the indexed tab, and a state of any other type is
				// ignored.
				this.tab.Page = bag.pageIndex == 0 ? this.azPage : this.indexPage;
				this.azListView.YOffset = bag.azOffset;
				this.indexListView.YOffset = bag.indexOffset;
			}
		}

		/// <summary>
		/// The accessors forward to the private field, so item_Tap can check for null to choose
		/// between raising the event and navigating.
		/// </summary>
		public event EventHandler ItemChosen
		{
			add { this.itemChosen += value; }
			remove { this.itemChosen -= value; }
		}

		private class Bag
		{
			public int pageIndex;
			public int azOffset;
			public int indexOffset;
		}
	}
}
