/*
 * Builds a set of reusable page transitions, plus a visual state manager for picker pages, once in
 * the static constructor. Each PageTransition pairs a forward and back mode with four visual
 * states: hiding and re-showing the current page, and showing and hiding the target page. Each
 * state is a list of property animations, given a length, a start value, an end value and an
 * easing. Some states carry the names "Shown" and "Hidden", the same names the shared state
 * manager defines.
 */
using System.Drawing;
using Bridezo.Animations;
using Bridezo.Navigation;
using Bridezo.UI;
using Bridezo.Controls;
using Bridezo.Controls.Base;

namespace Passwords.Pages
{
	public static class PageTransitions
	{
		/// <summary>
		/// Shared length for the quick quarter-turn steps of DetailsEditFlip.
		/// </summary>
		const int duration = 110;

		public static readonly PageTransition ShiftLeft, FromBottom, RotateLeft, PasswordsDetailsFlip, DetailsEditFlip;

		public static readonly VisualStateManager PageTransitionManager;

		static PageTransitions()
		{
			// Horizontal slide. Going forward, the current page moves from 0 to -1 while the
			// target comes in from 1 to 0. Going back runs the mirror image, so each page returns
			// on the side it left by.
			ShiftLeft = new PageTransition
			{
				ForwardMode = PageTransitionMode.Push,
				BackMode = PageTransitionMode.Pull,
				HideCurrent = new VisualState("", new Transition[]
			    {
			    	new FloatTransition( FormBase.TranslateXFactorProperty, 350, 0, -1, PowerEase.Out)
			    }),
				ShowTarget = new VisualState("", new Transition[]
			    {
			    	new FloatTransition( FormBase.TranslateXFactorProperty, 350, 1, 0, PowerEase.Out)
			    }),
				HideTarget = new VisualState("", new Transition[]
			    {
			    	new FloatTransition( FormBase.TranslateXFactorProperty, 350, null, 1, PowerEase.Out)
			    }),
				ShowCurrent = new VisualState("", new Transition[]
			    {
			    	new FloatTransition( FormBase.TranslateXFactorProperty, 350, -1, 0, PowerEase.Out)
			    })
			};

			// The target rises from below (TranslateYFactor 1 to 0) while fading in, and the
			// current page only fades. Going back, the target's downward move runs 500 against a
			// 300 fade.
			FromBottom = new PageTransition
			{
				ForwardMode = PageTransitionMode.Pull,
				BackMode = PageTransitionMode.Push,
				HideCurrent = new VisualState("", new Transition[]
			    {
			    	new IntTransition( Control.OpacityProperty, 300, 255, 0)
			    }),
				ShowTarget = new VisualState("", new Transition[]
			    {
			    	new IntTransition( Control.OpacityProperty, 300, null, 255),
			    	new FloatTransition( FormBase.TranslateYFactorProperty, 350, 1, 0, PowerEase.Out)
			    }),
				HideTarget = new VisualState("", new Transition[]
			    {
			    	new IntTransition( Control.OpacityProperty, 300, 255, 0, LinearEase.Instance),
			    	new FloatTransition( FormBase.TranslateYFactorProperty, 500, null, 1, PowerEase.Out)
			    }),
				ShowCurrent = new VisualState("", new Transition[]
			    {
			    	new IntTransition( Control.OpacityProperty, 300, null, 255)
			    }),
			};

			// Quarter turns about the vertical axis: -720 to -630 is a 90-degree step. Because
			// -720 is two whole turns, the resting angle matches 0. The target covers -810 to
			// -720, so both halves meet at the rest angle.
			RotateLeft = new PageTransition
			{
				ForwardMode = PageTransitionMode.Pull,
				BackMode = PageTransitionMode.Push,
				HideCurrent = new VisualState("", new Transition[]
			    {
			    	new FloatTransition( FormBase.RotateVerticalProperty, 350, -720, -630, CircleEase.In)
			    }),
				ShowTarget = new VisualState("", new Transition[]
			    {
			    	new FloatTransition( FormBase.RotateVerticalProperty, 350, -810, -720, CircleEase.Out)
			    }),
				HideTarget = new VisualState("", new Transition[]
			    {
			    	new FloatTransition( FormBase.RotateVerticalProperty, 350, -720, -810, CircleEase.In)
			    }),
				ShowCurrent = new VisualState("", new Transition[]
			    {
			    	new FloatTransition( FormBase.RotateVerticalProperty, 350, -630, -720, CircleEase.Out)
			    }),
			};

			// Staged reveal: the target's visibility and opacity start at once, its view transform
			// follows after a delay of 120, and the title slides from (300, -110) to its rest
			// point after 320, so the parts arrive in sequence.
			PasswordsDetailsFlip = new PageTransition
			{
				ForwardMode = PageTransitionMode.Push,
				BackMode = PageTransitionMode.Push,
				HideCurrent = new VisualState("Shown", new Transition[]
			    {
			    	new IntTransition( Control.OpacityProperty, 220, 255, 0),
			    	new FloatTransition( FormBase.TranslateYFactorProperty, 220, 0, -.5f)
			    }),
				ShowTarget = new VisualState("", new Transition[]
			    {
			    	new FloatTransition( FormBase.VisibilityProperty, 250, 0, 1, LinearEase.Instance), 
			    	new FloatTransition( DetailsPage.ViewTransformationProperty, 250, -.7f, 0, PowerEase.Out){ Delay = 120 },
			    	new IntTransition( Control.OpacityProperty, 300, 0, 255, PowerEase.Out),
					new PointTransition( DetailsPage.TitleTransformationProperty, 400, new Point(300, -110), Point.Empty, PowerEase.Out){
						Delay = 320
					}
			    }),
				HideTarget = new VisualState("Hidden", new Transition[]
			    {
			    	new IntTransition( Control.OpacityProperty, 350, null, 0, PowerEase.In),
			    	new FloatTransition( DetailsPage.ViewTransformationProperty, 360, null, -.7f, PowerEase.In),
					new PointTransition( DetailsPage.TitleTransformationProperty, 360, null, new Point(-400, -110), PowerEase.Out)
			    }),
				ShowCurrent = new VisualState("", new Transition[]
			    {
			    	new IntTransition( Control.OpacityProperty, 220, 0, 255, ExponentialEase.Out ),
			    	new FloatTransition( FormBase.TranslateYFactorProperty, 400, 1, 0, PowerEase.QuadraticOut )
			    })
			};

			// Flip with both modes None. The leaving page turns to 90 over the short duration,
			// then the arriving page swings from -90 to 0 over 440 with BackEase, which overshoots
			// before settling. Opacity goes to 255 over a length of 1, so the arriving page is
			// fully opaque during the swing.
			DetailsEditFlip = new PageTransition
			{
				ForwardMode = PageTransitionMode.None,
				BackMode = PageTransitionMode.None,
				HideCurrent = new VisualState("", new Transition[]
			    {
			    	new FloatTransition( FormBase.RotateHorizonProperty, duration, null, 90, CircleEase.In ),
			    }),
				ShowTarget = new VisualState("Shown", new Transition[] { 
			    	new FloatTransition( FormBase.VisibilityProperty, duration, -0, 1, LinearEase.Instance ),
			    	new IntTransition( Control.OpacityProperty, 1, null, 255 ), 
			    	new FloatTransition( FormBase.RotateHorizonProperty, 440, -90, 0, BackEase.Out ),
			    }),
				HideTarget = new VisualState("Hidden", new Transition[]
			    {
			    	new FloatTransition( FormBase.RotateHorizonProperty, duration, null, 90, CircleEase.In ),
			    }),
				ShowCurrent = new VisualState("", new Transition[]
			    {
			    	new FloatTransition( FormBase.VisibilityProperty, duration, -0, 1, LinearEase.Instance ),
			    	new IntTransition( Control.OpacityProperty, 1, null, 255 ),
			    	new FloatTransition( FormBase.RotateHorizonProperty, 440, -90, 0, BackEase.Out ),
			    }),
			};

			// Two named states for picker pages. Shown fades the page in and turns it from a
			// rotation of 80 to 0. Hidden turns it to 90, but its fade-out waits 150 of the
			// 200-long turn before starting.
			PageTransitionManager = new VisualStateManager(new VisualState[]
			{
				new VisualState("Shown", new Transition[] { 
			    	new FloatTransition( FormBase.VisibilityProperty, 50, 0, 1, LinearEase.Instance ),
			    	new IntTransition( Control.OpacityProperty, 30, 0, 255 , ExponentialEase.Out),
			    	new FloatTransition( StringPickerPage.RotationProperty, 250, 80, 0, LinearEase.Instance ),
				}),
					new VisualState("Hidden", new Transition[] { 
			    	new IntTransition( Control.OpacityProperty, 50, null, 0, ExponentialEase.In ){Delay = 150},
			    	new FloatTransition( StringPickerPage.RotationProperty, 200, null, 90, CircleEase.In )
				}),
			});
		}
	}
}
