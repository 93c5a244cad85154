using System.Linq;
using Bridezo.Controls;
using Bridezo.Images;
using Passwords.Biz;

namespace Passwords.Pages
{
	/// <summary>
	/// Chooses the place of a label among the others; a tap on a place moves it there and saves
	/// the labels renumbered.
	/// </summary>
	public class LabelIndexPicker : Page
	{
		private readonly ListView listView = new ListView() { Margin = Margin.Zero };

		public LabelIndexPicker()
		{
			Title = "MOVE LABEL";
			Styles = StylePool.Metro;
			Style = StylePool.EditWindow;
			Controls.Add(listView);
			listView.GetVirtualItem += (s, e) =>
			{
				var label = (PasswordLabel)e.Value;
				var item = new TextItem(label.DisplayIndex + "  " + label.Name) { IsSelected = label == Label };
				item.Tap += (o, a) =>
				{
					Label.DisplayIndex = label.DisplayIndex;
					Context.Current.Save(Label);
					GoBack();
				};
				e.Item = item;
			};
			var toolbar = new Toolbar();
			toolbar.AddButton(SysImages.Cancel, BackCommand);
			Toolbar = toolbar;
		}

		public PasswordLabel Label { get; set; }

		protected override void OnShowing()
		{
			base.OnShowing();
			listView.ItemsSource = Context.Current.Labels.OrderBy(l => l.DisplayIndex).ToList();
		}
	}
}
