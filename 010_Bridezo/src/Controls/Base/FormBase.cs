/*
 * Forms are controls shown over the screen's window: dialogs, tool tips, menus. Show attaches a
 * form to the screen and takes it into its Shown state, Hide into its Hidden state; the state
 * manager (FormVisibilityManager.Default unless set) animates Visibility between 0 and 1, and
 * a form counts as shown once Visibility reaches 1 and as hidden, and leaves the screen, once it
 * reaches 0. With TransitionMask.None a form is shown or hidden at once.
 */
using System;
using Bridezo.Controls.Forms;
using Bridezo.Controls.Interfaces;
using Bridezo.UI;

namespace Bridezo.Controls.Base
{
    public abstract class FormBase : CompositeControlBase, IForm
    {
        public static readonly PropertyAccessor<FormBase, float> VisibilityProperty = PropertyAccessor.Register<FormBase, float>(
            "Visibility", f => f.Visibility, ( f, v ) => f.Visibility = v );

        public static readonly PropertyAccessor<FormBase, float> TranslateYFactorProperty = PropertyAccessor.Register<FormBase, float>(
            "TranslateYFactor", f => f.TranslateYFactor, ( f, v ) => f.TranslateYFactor = v );

        private float visibility;
        private float translateYFactor;
        private bool isShown;

        public event EventHandler Shown;
        public event EventHandler Hidden;
        public event EventHandler Showing;
        public event EventHandler Hiding;

        protected FormBase()
        {
            StateManager = FormVisibilityManager.Default;
        }

        /// <summary>
        /// How far the form is shown, from 0 (hidden) to 1.
        /// </summary>
        public float Visibility
        {
            get { return visibility; }
            private set
            {
                visibility = value;
                OnVisibilityChanged();
                if ( isShown && value >= 1f )
                    OnShown();
                else if ( !isShown && value <= 0f )
                    OnHidden();
            }
        }

        /// <summary>
        /// How far the form is moved down, in its heights: -1 moves it up out of its place.
        /// </summary>
        public float TranslateYFactor
        {
            get { return translateYFactor; }
            set
            {
                translateYFactor = value;
                Projection.Translate.Y = value * Height;
                Invalidate( InvalidationFlag.Appearance );
            }
        }

        public bool IsShown
        {
            get { return isShown; }
        }

        public virtual void Show()
        {
            Show( TransitionMask.Fade );
        }

        public void Show( TransitionMask mode )
        {
            if ( isShown )
                return;
            isShown = true;
            if ( Showing != null )
                Showing( this, EventArgs.Empty );
            Screen.Attach( this );
            Change( VState.Shown, mode, 1f );
        }

        public virtual void Hide()
        {
            Hide( TransitionMask.Fade );
        }

        public void Hide( TransitionMask mode )
        {
            if ( !isShown )
                return;
            isShown = false;
            if ( Hiding != null )
                Hiding( this, EventArgs.Empty );
            Change( VState.Hidden, mode, 0f );
        }

        private void Change( string state, TransitionMask mode, float visibility )
        {
            SetState( state );
            if ( mode == TransitionMask.None || !VisibilityProperty.IsAnimated( this ) )
            {
                VisibilityProperty.StopAnimation( this );
                OpacityProperty.StopAnimation( this );
                Opacity = (int)( visibility * 255 );
                Visibility = visibility;
            }
        }

        protected virtual void OnVisibilityChanged()
        {
            Invalidate( InvalidationFlag.Appearance );
        }

        protected virtual void OnShown()
        {
            if ( Shown != null )
                Shown( this, EventArgs.Empty );
        }

        /// <summary>
        /// Called once the form has left the screen.
        /// </summary>
        protected virtual void OnHidden()
        {
            Screen.Detach( this );
            if ( Hidden != null )
                Hidden( this, EventArgs.Empty );
        }
    }

    public abstract class DialogBase : FormBase
    {
        protected DialogBase()
        {
            StateManager = FormVisibilityManager.DefaultDialog;
        }

        /// <summary>
        /// What the user answered; a DialogButton sets it before it hides the dialog.
        /// </summary>
        public DialogResult Result { get; set; }
    }
}
