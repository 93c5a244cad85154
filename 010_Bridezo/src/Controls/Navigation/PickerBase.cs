namespace Bridezo.Controls.Navigation
{
    /// <summary>
    /// The picker that a <see cref="PickerCollection"/> tells of its changes.
    /// </summary>
    public class PickerBase
    {
        internal void OnCollectionChanged()
        {
        }
    }
}
