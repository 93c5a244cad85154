namespace Bridezo.Controls.Navigation
{
	/// <summary>
	/// Represents the collection of parts of a <see cref="PickerBase"/>.
	/// </summary>
	public class PickerCollection : System.Collections.ObjectModel.Collection<Control>
	{
		private PickerBase picker;

		/// <summary>
		/// Initializes a new instance of the <see cref="PickerCollection"/> class.
		/// </summary>
		public PickerCollection(PickerBase picker)
		{
			this.picker = picker;
		}

		protected override void InsertItem(int index, Control item)
		{
			base.InsertItem(index, item);
			this.OnCollectionChanged();
		}

		protected override void SetItem(int index, Control item)
		{
			base.SetItem(index, item);
			this.OnCollectionChanged();
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			this.OnCollectionChanged();
		}
		protected override void ClearItems()
		{
			base.ClearItems();
			this.OnCollectionChanged();
		}

		protected virtual void OnCollectionChanged()
		{
			this.picker.OnCollectionChanged();
		}
	}
}
