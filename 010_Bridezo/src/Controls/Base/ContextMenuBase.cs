/*
 * A menu that opens over the screen. While it opens, RelativeWidth and RelativeHeight grow from
 * 0 to 1 and its background unrolls with them, from its top left corner.
 */
using System.Drawing;
using Bridezo.Controls.Forms;
using Bridezo.UI;

namespace Bridezo.Controls.Base
{
    /// <summary>
    /// The RelativeWidthProperty and RelativeHeightProperty accessors register these two values by
    /// name with a getter and a setter, so that code working through PropertyAccessor can read and
    /// write them.
    /// </summary>
    public abstract class ContextMenuBase : FormBase
    {
        public static readonly PropertyAccessor<ContextMenuBase, float> RelativeWidthProperty = PropertyAccessor.Register<ContextMenuBase, float>(
            "RelativeWidth", m => m.RelativeWidth, ( m, v ) => m.RelativeWidth = v );

        public static readonly PropertyAccessor<ContextMenuBase, float> RelativeHeightProperty = PropertyAccessor.Register<ContextMenuBase, float>(
            "RelativeHeight", m => m.RelativeHeight, ( m, v ) => m.RelativeHeight = v );

        /// <summary>
        /// Both values start at 1, so the background covers the whole menu unless something drives
        /// them lower.
        /// </summary>
        private float relativeWidth = 1f;
        private float relativeHeight = 1f;

        protected ContextMenuBase()
        {
            // This runs after the FormBase constructor, so it replaces the
            // FormVisibilityManager.Default that FormBase set.
            StateManager = FormVisibilityManager.DefaultContextMenu;
        }

        public float RelativeWidth
        {
            get { return relativeWidth; }
            set
            {
                relativeWidth = value;
                // Each change asks for a new layout, so OnLayout can resize the background to the
                // new value.
                Invalidate( InvalidationFlag.Layout );
            }
        }

        public float RelativeHeight
        {
            get { return relativeHeight; }
            set
            {
                relativeHeight = value;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        protected override void OnLayout()
        {
            base.OnLayout();
            // For example, Width 200 with RelativeWidth 0.5 gives a background 100 wide; the cast
            // to int drops any fraction.
            if ( Background != null )
                Background.Size = new Size( (int)( Width * relativeWidth ), (int)( Height * relativeHeight ) );
        }
    }
}
