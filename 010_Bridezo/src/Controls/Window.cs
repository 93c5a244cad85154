/*
 * A control that fills the screen when the screen shows it. A toolbar docked to it sits at the
 * bottom, as high as its CurrentSize; the client bounds are what the collapsed toolbar leaves, so
 * an expanded toolbar lies over the window's content.
 */
using System.Drawing;
using Bridezo.Controls.Base;
using Bridezo.Controls.Interfaces;
using Bridezo.UI;

namespace Bridezo.Controls
{
    public class Window : FormBase
    {
        public static readonly PropertyAccessor<Window, Color> ToolbarColorProperty = PropertyAccessor.Register<Window, Color>(
            "ToolbarColor", w => w.toolbar != null ? w.toolbar.Color : Color.Empty, ( w, v ) => { if ( w.toolbar != null ) w.toolbar.Color = v; } );

        private Rectangle clientBounds;
        private ToolbarBase toolbar;

        public override Rectangle ClientBounds
        {
            get { return clientBounds; }
        }

        /// <summary>
        /// Whether the phone's keyboard is up; on a desktop, the physical keyboard is the phone's.
        /// </summary>
        public bool IsKeyboardVisible { get; set; }

        /// <summary>
        /// How far the keyboard is up, from 0 (down) to 255.
        /// </summary>
        public int KeyboardVisibility
        {
            get { return IsKeyboardVisible ? 255 : 0; }
        }

        public ToolbarBase Toolbar
        {
            get { return toolbar; }
            set
            {
                if ( toolbar != null )
                {
                    VisibleControls.Remove( toolbar );
                    ( (IToolbar)toolbar ).Window = null;
                }
                toolbar = value;
                if ( value != null )
                {
                    VisibleControls.Add( value );
                    ( (IToolbar)value ).Window = this;
                }
                UpdateClientBounds();
            }
        }

        /// <summary>
        /// Works out the client bounds again, when the size or the toolbar changes.
        /// </summary>
        public void UpdateClientBounds()
        {
            clientBounds = new Rectangle( 0, 0, Width, Height - ( toolbar != null ? toolbar.CollapsedSize : 0 ) );
            Invalidate( InvalidationFlag.Layout );
        }

        protected override void OnLayout()
        {
            base.OnLayout();
            if ( toolbar != null )
            {
                // The toolbar stays over the content that was added after it, its menu too.
                Control[] visible = VisibleControls.ToArray();
                if ( visible[ visible.Length - 1 ] != toolbar )
                    VisibleControls.Add( toolbar );
                toolbar.Bounds = new Rectangle( 0, Height - toolbar.CurrentSize, Width, toolbar.CurrentSize );
            }
        }

        protected override void OnSizeChanged()
        {
            UpdateClientBounds();
            base.OnSizeChanged();
        }
    }
}
