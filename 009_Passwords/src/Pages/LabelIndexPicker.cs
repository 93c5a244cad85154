using Bridezo.Controls;
using Passwords.Biz;

namespace Passwords.Pages
{
	/// <summary>
	/// Chooses the place of a label among the others; a tap on a place moves it there.
	/// </summary>
	public class LabelIndexPicker : Page
	{
		private readonly ListView listView = new ListView() { Margin = Margin.Zero };

		public LabelIndexPicker()
		{
			Title = "CHOOSE INDEX";
			Style = StylePool.EditWindow;
			Controls.Add(listView);
			listView.GetVirtualItem += (s, e) =>
			{
				var item = new TextItem(e.Value.ToString());
				item.Tap += (o, a) =>
				{
					Context.Current.DisplayIndexChanged(Label, (int)((Item)o).DataValue);
					GoBack();
				};
				e.Item = item;
			};
		}

		public PasswordLabel Label { get; set; }

		protected override void OnShowing()
		{
			base.OnShowing();
			var places = new System.Collections.ArrayList();
			for (int i = 0; i < Context.Current.Labels.Count; i++)
				places.Add(i);
			listView.ItemsSource = places;
		}
	}
}
