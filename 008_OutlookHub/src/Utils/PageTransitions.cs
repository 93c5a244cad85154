/*
 * Defines reusable page transitions, each pairing forward and back modes with four visual states.
 * HideCurrent and ShowTarget animate going forward. HideTarget and ShowCurrent animate coming
 * back. Every member is a static readonly instance built once and shared by all pages that
 * navigate with it.
 */
using System;
using Bridezo;
using Bridezo.Navigation;
using Bridezo.UI;
using Bridezo.Animations;
using Bridezo.Controls.Base;
using Bridezo.Controls;

namespace OutlookHub.Utils
{
    public static class PageTransitions
    {
        /// <summary>
        /// This duration is used for the quick halves of DetailsEditFlip; the settling rotation
        /// uses 440.
        /// </summary>
        const int duration = 110;

        /// <summary>
        /// Scales X and Y by 8 and leaves the third axis at 1. Explode and ZoomExplode share this
        /// instance.
        /// </summary>
        private static readonly ScaleTransform explodeTransform = new ScaleTransform(8, 8, 1);

        /// <summary>
        /// This state has no transitions and a duration of 1, so the current page is left
        /// unanimated. Explode and ZoomExplode share it.
        /// </summary>
        private static readonly VisualState emptyState = new VisualState() { Duration = 1 };

        /// <summary>
        /// Going forward, the target fades in from 0 to 255 while shrinking from 8× to normal size,
        /// both over 350. Going back, it fades out while growing back to 8×.
        /// </summary>
        public static readonly PageTransition Explode = new PageTransition()
        {
            ForwardMode = PageTransitionMode.Overlay,
            BackMode = PageTransitionMode.ReplaceExplode,
            HideCurrent = emptyState,
            ShowTarget = new VisualState("",
                new IntTransition(Control.OpacityProperty, 350, 0, 255, PowerEase.In),
                new ScaleTransition(350, explodeTransform, ScaleTransform.One, PowerEase.QuadraticOut)),
            HideTarget = new VisualState("",
                new IntTransition(Control.OpacityProperty, 350, null, 0, LinearEase.Instance),
                new ScaleTransition(350, null, explodeTransform, PowerEase.In)),
            ShowCurrent = emptyState
        };

        /// <summary>
        /// This differs from Explode only in showing: the target grows from zero scale and its fade
        /// finishes in 200. Its hide fade uses cubic easing.
        /// </summary>
        public static readonly PageTransition ZoomExplode = new PageTransition()
        {
            ForwardMode = PageTransitionMode.Overlay,
            BackMode = PageTransitionMode.ReplaceExplode,
            HideCurrent = emptyState,
            ShowTarget = new VisualState("",
            new IntTransition(Control.OpacityProperty, 200, 0, 255, PowerEase.Out),
            new ScaleTransition(350, ScaleTransform.Zero2D, ScaleTransform.One, PowerEase.QuadraticOut)),
            HideTarget = new VisualState("",
            new IntTransition(Control.OpacityProperty, 350, null, 0, PowerEase.CubicIn),
            new ScaleTransition(350, null, explodeTransform, PowerEase.In)),
            ShowCurrent = emptyState
        };

        /// <summary>
        /// Going forward, the current page slides to factor -1 while the target enters from 1 to 0.
        /// Going back, the target leaves to 1 and the current page returns from -1 to 0.
        /// </summary>
        public static readonly PageTransition ShiftLeft = new PageTransition()
        {
            ForwardMode = PageTransitionMode.ReplaceAndKeep,
            BackMode = PageTransitionMode.Replace,
            HideCurrent = new VisualState("",
                new FloatTransition(FormBase.TranslateXFactorProperty, 350, null, -1, PowerEase.Out)),
            ShowTarget = new VisualState("",
                new FloatTransition(FormBase.TranslateXFactorProperty, 350, 1, 0, PowerEase.Out)),
            HideTarget = new VisualState("",
                new FloatTransition(FormBase.TranslateXFactorProperty, 350, null, 1, PowerEase.Out)),
            ShowCurrent = new VisualState("",
                new FloatTransition(FormBase.TranslateXFactorProperty, 350, -1, 0, PowerEase.Out))
        };

        /// <summary>
        /// The target rises from a Y factor of 1 and fades in. Going back, it fades only to 80
        /// while sliding down over 500, and the current page fades from 250 to 255.
        /// </summary>
        public static readonly PageTransition FromBottom = new PageTransition()
        {
            ForwardMode = PageTransitionMode.Overlay,
            BackMode = PageTransitionMode.ReplaceAndKeep,
            HideCurrent = new VisualState("",
                new IntTransition(Control.OpacityProperty, 300, null, 0)),
            ShowTarget = new VisualState("",
                new IntTransition(Control.OpacityProperty, 300, 0, 255),
                new FloatTransition(FormBase.TranslateYFactorProperty, 350, 1, 0, PowerEase.Out)),
            HideTarget = new VisualState("",
                new IntTransition(Control.OpacityProperty, 500, null, 80, LinearEase.Instance),
                new FloatTransition(FormBase.TranslateYFactorProperty, 500, null, 1, PowerEase.Out)),
            ShowCurrent = new VisualState("",
                new IntTransition(Control.OpacityProperty, 400, 250, 255))

        };

        /// <summary>
        /// Each page turns through 90 with an offset of -720. Going forward, the current page goes
        /// from -720 to -630 and the target from -810 to -720. Going back, these are reversed.
        /// </summary>
        public static readonly PageTransition RotateLeft = new PageTransition()
        {
            ForwardMode = PageTransitionMode.Replace,
            BackMode = PageTransitionMode.ReplaceAndKeep,
            HideCurrent = new VisualState("",
                new FloatTransition(FormBase.RotateVerticalProperty, 350, -720, -630, CircleEase.In)),
            ShowTarget = new VisualState("",
                new FloatTransition(FormBase.RotateVerticalProperty, 350, -810, -720, CircleEase.Out)),
            HideTarget = new VisualState("",
                new FloatTransition(FormBase.RotateVerticalProperty, 350, -720, -810, CircleEase.In)),
            ShowCurrent = new VisualState("",
                new FloatTransition(FormBase.RotateVerticalProperty, 350, -630, -720, CircleEase.Out))
        };

        /// <summary>
        /// Both modes are None. Each side first turns to 90 over 110, then the incoming side turns
        /// from -90 to 0 over 440 with an overshooting BackEase. The opacity transition with
        /// duration 1 sets the page to 255 at once. Only this transition names its target states
        /// "Shown" and "Hidden".
        /// </summary>
        public static readonly PageTransition DetailsEditFlip = new PageTransition()
          {
              ForwardMode = PageTransitionMode.None,
              BackMode = PageTransitionMode.None,
              HideCurrent = new VisualState("",
                  new FloatTransition() { Property = FormBase.RotateHorizonProperty, To = 90, EasingFunction = CircleEase.In, Duration = duration }),
              ShowTarget = new VisualState("Shown",
                  new FloatTransition() { Property = FormBase.VisibilityProperty, From = -0, To=1, EasingFunction = LinearEase.Instance, Duration = duration },
                  new IntTransition(Control.OpacityProperty, 1, null, 255),
                  new FloatTransition() { Property = FormBase.RotateHorizonProperty, From = -90, To = 0, EasingFunction = BackEase.Out, Duration = 440}),
              HideTarget = new VisualState("Hidden",
                  new FloatTransition() { Property = FormBase.RotateHorizonProperty, To = 90, EasingFunction = CircleEase.In, Duration = duration }),
              ShowCurrent = new VisualState("",
                  new FloatTransition() { Property = FormBase.VisibilityProperty, From = -0, To = 1, EasingFunction = LinearEase.Instance, Duration = duration },
                  new IntTransition(Control.OpacityProperty, 1, null, 255),
                  new FloatTransition() { Property = FormBase.RotateHorizonProperty, From = -90, To = 0, EasingFunction = BackEase.Out, Duration = 440})
          };
    }
}
