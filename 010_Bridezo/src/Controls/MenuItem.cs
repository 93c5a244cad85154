namespace Bridezo.Controls
{
    /// <summary>
    /// An item of a toolbar's or a context menu's menu; a tap closes the toolbar's menu.
    /// </summary>
    public class MenuItem : TextItem
    {
        public MenuItem()
        {
        }

        public MenuItem( string text )
            : base( text )
        {
        }

        protected internal override void OnTap( TapEventArgs e )
        {
            base.OnTap( e );
            for ( Control c = Parent; c != null; c = c.Parent )
            {
                Toolbar toolbar = c as Toolbar;
                if ( toolbar != null )
                    toolbar.IsExpanded = false;
            }
        }
    }
}
