/*
 * A control that fills the screen when the screen shows it. A toolbar docked to it takes the
 * bottom of the window, and the client bounds are what the toolbar leaves.
 */
using System.Drawing;

namespace Bridezo.Controls
{
    public class Window : CompositeControlBase
    {
        private Rectangle clientBounds;

        public override Rectangle ClientBounds
        {
            get { return clientBounds; }
        }

        /// <summary>
        /// Works out the client bounds again, when the size or the toolbar changes.
        /// </summary>
        public void UpdateClientBounds()
        {
            clientBounds = new Rectangle( Point.Empty, Size );
            Invalidate( InvalidationFlag.Layout );
        }

        protected override void OnSizeChanged()
        {
            UpdateClientBounds();
            base.OnSizeChanged();
        }
    }
}
