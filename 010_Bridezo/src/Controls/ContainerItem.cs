namespace Bridezo.Controls
{
    /// <summary>
    /// An item that holds a control, which fills it; with AutoHeight the item is as high as the
    /// control.
    /// </summary>
    public class ContainerItem : Item
    {
        private Control control;

        public Control Control
        {
            get { return control; }
            set
            {
                if ( control != null )
                    Controls.Remove( control );
                control = value;
                if ( value != null )
                    Controls.Add( value );
            }
        }

        public bool AutoHeight { get; set; }

        protected override void OnLayout()
        {
            if ( AutoHeight && control != null && control.Height > 0 )
                Height = control.Height + control.Margin.Height;
            base.OnLayout();
        }
    }
}
