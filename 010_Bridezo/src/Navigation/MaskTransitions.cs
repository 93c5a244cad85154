/*
 * The visual states that a page's transition masks stand for: Shown takes the page in, Hidden
 * takes it out. Fade fades, Top (Up) moves the page up, in from below and out over the top,
 * Bottom moves it down, Left and Right in from and out to that side, Zoom and ScaleY grow it
 * from nothing and shrink it back, and HorizontalFade fades it while it moves a little sideways.
 * The other members move nothing.
 */
using System.Collections.Generic;
using Bridezo.Animations;
using Bridezo.Controls;
using Bridezo.Controls.Base;
using Bridezo.UI;

namespace Bridezo.Navigation
{
    public static class MaskTransitions
    {
        public static VisualStateManager Create( int showDuration, TransitionMask show, int hideDuration, TransitionMask hide )
        {
            return new VisualStateManager(
                new VisualState( VState.Shown, Create( show, showDuration, true ) ),
                new VisualState( VState.Hidden, Create( hide, hideDuration, false ) ) );
        }

        private static Transition[] Create( TransitionMask mask, int duration, bool show )
        {
            List<Transition> list = new List<Transition>();
            if ( ( mask & ( TransitionMask.Fade | TransitionMask.Opacity | TransitionMask.HorizontalFade ) ) != 0 )
                list.Add( new IntTransition { Property = Control.OpacityProperty, Duration = duration, From = show ? 0 : (int?)null, To = show ? 255 : 0 } );
            if ( ( mask & TransitionMask.Top ) != 0 )
                list.Add( Move( FormBase.TranslateYFactorProperty, duration, show, show ? 1f : -1f ) );
            if ( ( mask & TransitionMask.Bottom ) != 0 )
                list.Add( Move( FormBase.TranslateYFactorProperty, duration, show, show ? -1f : 1f ) );
            if ( ( mask & TransitionMask.Left ) != 0 )
                list.Add( Move( FormBase.TranslateXFactorProperty, duration, show, -1f ) );
            if ( ( mask & TransitionMask.Right ) != 0 )
                list.Add( Move( FormBase.TranslateXFactorProperty, duration, show, 1f ) );
            if ( ( mask & TransitionMask.HorizontalFade ) != 0 )
                list.Add( Move( FormBase.TranslateXFactorProperty, duration, show, show ? 0.25f : -0.25f ) );
            if ( ( mask & ( TransitionMask.Zoom | TransitionMask.ScaleY ) ) != 0 )
            {
                ScaleTransform none = ( mask & TransitionMask.Zoom ) != 0 ? ScaleTransform.Zero2D : new ScaleTransform( 1f, 0f );
                list.Add( new ScaleTransition( duration, show ? none : null, show ? ScaleTransform.One : none ) { EasingFunction = PowerEase.Out } );
            }
            return list.ToArray();
        }

        /// <summary>
        /// Moves the page in from, or out to, so many of its sizes away.
        /// </summary>
        private static Transition Move( PropertyAccessor property, int duration, bool show, float away )
        {
            return new FloatTransition( property, duration, show ? away : (float?)null, show ? 0f : away, PowerEase.Out );
        }
    }
}
