/*
 * A control that fills the screen when the screen shows it. A toolbar docked to it sits at the
 * bottom, as high as its CurrentSize; the client bounds are what the collapsed toolbar leaves, so
 * an expanded toolbar lies over the window's content. The older windows have two soft keys
 * instead, side by side at the bottom, made when first asked for; the right one opens RightMenu.
 * Show puts a window on the screen over the one shown before, and Hide brings that one back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Bridezo.Controls.Base;
using Bridezo.Controls.Interfaces;
using Bridezo.Shapes;
using Bridezo.UI;
using Bridezo.Visuals;

namespace Bridezo.Controls
{
    public class Window : FormBase
    {
        public static readonly PropertyAccessor<Window, Color> ToolbarColorProperty = PropertyAccessor.Register<Window, Color>(
            "ToolbarColor", w => w.toolbar != null ? w.toolbar.Color : Color.Empty, ( w, v ) => { if ( w.toolbar != null ) w.toolbar.Color = v; } );

        private Rectangle clientBounds;
        private ToolbarBase toolbar;
        private Button leftButton;
        private Button rightButton;
        private Window previous;
        private readonly List<Shape> visualShapes = new List<Shape>();

        public const int SoftKeyHeight = 64;

        /// <summary>
        /// The menu the right soft key opens.
        /// </summary>
        public ContextMenu RightMenu { get; set; }

        public Button LeftButton
        {
            get
            {
                if ( leftButton == null )
                    leftButton = CreateSoftKey();
                return leftButton;
            }
        }

        public Button RightButton
        {
            get
            {
                if ( rightButton == null )
                {
                    rightButton = CreateSoftKey();
                    rightButton.Click += OnRightButtonClick;
                }
                return rightButton;
            }
        }

        private Button CreateSoftKey()
        {
            Button key = new Button() { Color = Color.FromArgb( 48, 48, 48 ), TextColor = Color.White };
            VisibleControls.Add( key );
            UpdateClientBounds();
            return key;
        }

        private void OnRightButtonClick( object sender, EventArgs e )
        {
            if ( RightMenu != null )
                RightMenu.Show( rightButton );
        }

        public override void Show()
        {
            Show( TransitionMask.None );
        }

        public new void Show( TransitionMask mode )
        {
            if ( Screen.View != this )
            {
                previous = Screen.View;
                Screen.Show( this );
            }
            OnShown();
        }

        public override void Hide()
        {
            Hide( TransitionMask.None );
        }

        /// <summary>
        /// Shows the window that was shown before this one.
        /// </summary>
        public new void Hide( TransitionMask mode )
        {
            if ( previous != null && Screen.View == this )
                Screen.Show( previous );
        }

        protected override void OnShown()
        {
            base.OnShown();
        }

        /// <summary>
        /// Called when the on-screen keyboard is shown or hidden.
        /// </summary>
        protected virtual void OnShowKeyboardChanged( bool value )
        {
        }

        /// <summary>
        /// The color behind the on-screen keyboard.
        /// </summary>
        public Color InputBgColor { get; set; }

        /// <summary>
        /// What the window draws under its controls, over its background.
        /// </summary>
        public virtual IEnumerable<Visual> Visuals
        {
            get { return new Visual[ 0 ]; }
        }

        /// <summary>
        /// A window whose color is set is filled with it.
        /// </summary>
        protected override Bridezo.Shapes.Shape CreateDefaultBackground()
        {
            return Color.IsEmpty ? null : new Bridezo.Shapes.BackgroundShape();
        }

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

        /// <summary>
        /// Goes back to what was shown before the window; a plain window has nothing to go back to.
        /// </summary>
        public virtual void GoBack()
        {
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
            int bottom = toolbar != null ? toolbar.CollapsedSize : leftButton != null || rightButton != null ? SoftKeyHeight : 0;
            clientBounds = new Rectangle( 0, 0, Width, Height - bottom );
            Invalidate( InvalidationFlag.Layout );
        }

        protected override void OnLayout()
        {
            base.OnLayout();
            Visual.Collect( Shapes, visualShapes, Visuals );
            foreach ( Shape shape in visualShapes )
                Shapes.AddLast( shape );
            if ( toolbar != null )
            {
                // The toolbar stays over the content that was added after it, its menu too.
                Control[] visible = VisibleControls.ToArray();
                if ( visible[ visible.Length - 1 ] != toolbar )
                    VisibleControls.Add( toolbar );
                toolbar.Bounds = new Rectangle( 0, Height - toolbar.CurrentSize, Width, toolbar.CurrentSize );
            }
            if ( leftButton != null )
                leftButton.Bounds = new Rectangle( 0, Height - SoftKeyHeight, Width / 2, SoftKeyHeight );
            if ( rightButton != null )
                rightButton.Bounds = new Rectangle( Width / 2, Height - SoftKeyHeight, Width - Width / 2, SoftKeyHeight );
        }

        protected override void OnSizeChanged()
        {
            UpdateClientBounds();
            base.OnSizeChanged();
        }
    }
}
