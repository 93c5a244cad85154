/*
 * A form shown next to a control, its anchor: before it shows, it works out its place from the
 * anchor's bounds on the screen.
 */
using System.Drawing;

namespace Bridezo.Controls.Base
{
    public abstract class ToolTipBase : FormBase
    {
        private Control anchorControl;

        /// <summary>
        /// A tip leaves the focus with its anchor.
        /// </summary>
        protected ToolTipBase()
        {
            IsFocusable = false;
        }

        public Control AnchorControl
        {
            get { return anchorControl; }
            set
            {
                if ( anchorControl != value )
                {
                    OnAnchorControlChanging( value );
                    anchorControl = value;
                    AnchorBounds = value == null ? Rectangle.Empty : new Rectangle( Point.Empty, value.Size );
                }
            }
        }

        /// <summary>
        /// The part of the anchor, in the anchor's coordinates, that the tip points at; the whole
        /// anchor unless set.
        /// </summary>
        public Rectangle AnchorBounds { get; set; }

        public virtual void CalculatePosition()
        {
        }

        /// <summary>
        /// Called before the anchor changes to the new control.
        /// </summary>
        protected virtual void OnAnchorControlChanging( Control newControl )
        {
        }

        public override void Show()
        {
            if ( anchorControl != null )
                CalculatePosition();
            base.Show();
        }
    }
}
