using System.Drawing;

namespace Bridezo.Controls
{
    /// <summary>
    /// A button that shows the item chosen; a tap opens the items in a menu under it, and the one
    /// tapped becomes its text.
    /// </summary>
    public class DropDownButton : Button
    {
        private readonly ContextMenu menu = new ContextMenu();

        public DropDownButton()
        {
            Color = SysColors.ButtonColor;
        }

        public void AddItems( string[] items )
        {
            foreach ( string text in items )
                menu.AddItem( text ).Click += delegate( object sender, System.EventArgs e ) { Text = ( (MenuItem)sender ).Text; };
        }

        protected override void OnClick()
        {
            base.OnClick();
            menu.Width = Width;
            menu.Show( this );
        }
    }
}
