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

        public static readonly PropertyAccessor<FormBase, float> TranslateXFactorProperty = PropertyAccessor.Register<FormBase, float>(
            "TranslateXFactor", f => f.Projection.Translate.X / Math.Max( 1, f.Width ), ( f, v ) => f.Move( v * f.Width, f.Projection.Translate.Y ) );

        public static readonly PropertyAccessor<FormBase, float> TranslateYFactorProperty = PropertyAccessor.Register<FormBase, float>(
            "TranslateYFactor", f => f.Projection.Translate.Y / Math.Max( 1, f.Height ), ( f, v ) => f.Move( f.Projection.Translate.X, v * f.Height ) );

        public static readonly PropertyAccessor<FormBase, float> RotateVerticalProperty = PropertyAccessor.Register<FormBase, float>(
            "RotateVertical", f => f.Projection.Rotate.Angle, ( f, v ) => f.Turn( RotateAxis.Y, v ) );

        public static readonly PropertyAccessor<FormBase, float> RotateHorizonProperty = PropertyAccessor.Register<FormBase, float>(
            "RotateHorizon", f => f.Projection.Rotate.Angle, ( f, v ) => f.Turn( RotateAxis.X, v ) );

        private float visibility;
        private bool isShown;
        private TransitionMask hideTransition = TransitionMask.Fade;
        private bool settled;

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
                if ( settled || ( isShown ? value < 1f : value > 0f ) )
                    return;
                settled = true;
                if ( isShown )
                    OnShown();
                else
                    OnHidden();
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
            settled = false;
            if ( Showing != null )
                Showing( this, EventArgs.Empty );
            Screen.Attach( this );
            Change( VState.Shown, mode, 1f );
        }

        /// <summary>
        /// How Hide takes the form away.
        /// </summary>
        public TransitionMask HideTransition
        {
            get { return hideTransition; }
            set { hideTransition = value; }
        }

        public virtual void Hide()
        {
            Hide( hideTransition );
        }

        public void Hide( TransitionMask mode )
        {
            if ( !isShown )
                return;
            isShown = false;
            settled = false;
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

        private void Move( float x, float y )
        {
            Projection.Translate.X = x;
            Projection.Translate.Y = y;
            Invalidate( InvalidationFlag.Appearance );
        }

        private void Turn( RotateAxis axis, float angle )
        {
            Projection.Rotate.Axis = axis;
            Projection.Rotate.Angle = angle;
            Invalidate( InvalidationFlag.Appearance );
        }

        /// <summary>
        /// A form disposed while it is on the screen leaves it.
        /// </summary>
        protected override void Dispose( bool dispose )
        {
            Screen.Detach( this );
            base.Dispose( dispose );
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
