namespace Bridezo.Controls
{
    /// <summary>
    /// A page of a TabControl: the header that selects it and the control it shows.
    /// </summary>
    public class TabPage
    {
        public TabPage( Control header, Control content )
        {
            Header = header;
            Container = content;
        }

        public Control Header { get; private set; }
        public Control Container { get; private set; }
    }
}
