/*
 * Builds a demo window of popup bubbles and controls that animate the window between named color
 * states. The constructor first installs a custom show/hide transition set, then builds a separate
 * color state manager, which the four-button row drives from its tap handlers. It lays out three
 * bubbles with three buttons each, reassigning the local bubble variable each time, so the slider
 * and toggle at the end act only on the third, gray bubble.
 */
using Bridezo;
using Bridezo.Animations;
using Bridezo.Controls;
using Bridezo.UI;
using Bridezo.Images;
using Bridezo.OpenGL;
using Bridezo.Shapes;
using Bridezo.Utils;
using Bridezo.Windows;
using System.Drawing;

namespace Testing
{
	/// <summary>   
	/// Bubble Popup Demo   
	/// </summary>
	public class BubbleDemo : DemoWindowBase
	{
		public BubbleDemo()
		{
			// This runs before any control is added, and it replaces the window's
			// TransitionManager so that the Shown and Hidden states use the transitions defined
			// below.
			CreateCustomVisibilityManager();
			var windowManager = CreateWindowManager();

			this.Color = Color.Transparent;

			// 1) Create
			Bubble bubble = new Bubble
			{
				Color = Color.FromArgb(32, 32, 32),
				Bounds = new Rectangle(48, 48, 320, 96),
				TextColor = Color.White,
				ArrowOffset = -50
			};

			// 2) Add Buttons
			var copy = new BubbleButton
			{
				Content = "Copy"
			};
			var cut = new BubbleButton
			{
				Content = "Cut"
			};
			var paste = new BubbleButton
			{
				Content = "Paste"
			};

			bubble.Buttons.Add(copy);
			bubble.Buttons.Add(cut);
			bubble.Buttons.Add(paste);

			Controls.Add(bubble);

			// Reassigning bubble leaves the earlier bubble in place, because it has already been
			// added to Controls.
			bubble = new Bubble
			{
				Bounds = new Rectangle(48, 148, 240, 96),
				Color = Color.Blue,
				ClipColor = PhoneColors.Orange,
				TextColor = Color.White
			};

			var bubbleCut = new BubbleButton
			{
				Content = SysImages.Cut
			};
			var bubbleCopy = new BubbleButton
			{
				Content = SysImages.Copy
			};
			var bubblePaste = new BubbleButton
			{
				Content = SysImages.Paste
			};

			bubble.Buttons.Add(bubbleCut);
			bubble.Buttons.Add(bubbleCopy);
			bubble.Buttons.Add(bubblePaste);

			Controls.Add(bubble);

			// All four row buttons below share this one manager instance. Pressed fades a
			// control's color to orange with a duration of 5, against 500 for the window states.
			var buttonManager = new VisualStateManager(
				new VisualState(
					"Pressed",
					new ColorTransition
					{
						Duration = 5,
						To = PhoneColors.Orange,
						Property = Bridezo.Controls.Control.ColorProperty
					}),
				new VisualState("Normal", 500)
			);

			var blueWindow = Color.Blue;

			// The four buttons form one segmented row. Their x positions of 48, 147, 246 and 345
			// with a width of 100 overlap by one pixel at each seam (48 + 100 = 148 > 147), and
			// only the two end buttons use rounded textures.
			var white = new Button
			{
				StateManager = buttonManager,
				Bounds = new Rectangle(48, 300, 100, 68),
				Background = new BackgroundShape
				{
					Texture = SysImages.LeftRounded,
					Style = RenderStyle.Edged
				},
				Color = blueWindow,
				Content = "White"
			};
			var orange = new Button
			{
				StateManager = buttonManager,
				Bounds = new Rectangle(147, 300, 100, 68),
				Background = new BackgroundShape
				{
					Texture = SysImages.NotRounded,
					Style = RenderStyle.Edged
				},
				Color = blueWindow,
				Content = "Orange"
			};

			var blue = new Button
			{
				StateManager = buttonManager,
				Bounds = new Rectangle(246, 300, 100, 68),
				Background = new BackgroundShape
				{
					Texture = SysImages.NotRounded,
					Style = RenderStyle.Edged
				},
				Color = blueWindow,
				Content = "Blue"
			};

			var green = new Button
			{
				StateManager = buttonManager,
				Bounds = new Rectangle(345, 300, 100, 68),
				Background = new BackgroundShape
				{
					Texture = SysImages.RightRounded,
					Style = RenderStyle.Edged
				},
				Color = blueWindow,
				Content = "Green"
			};

			white.Tap += (s, e) =>
			{
				// Only a window whose Color is currently Black goes Light. Any other color,
				// including the initial Transparent and the three accent colors, goes Dark.
				// Toolbar text switches at once to black for Light's white toolbar.
				if (Color == Color.Black)
				{
					windowManager.GoTo(this, "Light", true);
					Toolbar.TextColor = Color.Black;
				}
				else
				{
					windowManager.GoTo(this, "Dark", true);
					Toolbar.TextColor = Color.White;
				}
			};

			// The accent states also animate the toolbar to the accent color, so the toolbar text
			// is switched to white.
			orange.Tap += (s, e) => { windowManager.GoTo(this, "Orange", true); Toolbar.TextColor = Color.White; };
			blue.Tap += (s, e) => { windowManager.GoTo(this, "Blue", true); Toolbar.TextColor = Color.White; };
			green.Tap += (s, e) => { windowManager.GoTo(this, "Green", true); Toolbar.TextColor = Color.White; };

			Controls.AddRange(white, orange, blue, green);

			bubble = new Bubble
			{
				Bounds = new Rectangle(48, 500, 320, 96),
				Color = Color.Gainsboro,
				ClipColor = PhoneColors.Orange,
				TextColor = ColorUtil.FromArgb(240, 0, 0, 0),
				ArrowOffset = -48
			};

			var copy2 = new BubbleButton
			{
				Content = "Copy"
			};
			var cut2 = new BubbleButton
			{
				Content = "Cut"
			};
			var paste2 = new BubbleButton
			{
				Content = "Paste"
			};

			bubble.Buttons.Add(copy2);
			bubble.Buttons.Add(cut2);
			bubble.Buttons.Add(paste2);

			Controls.Add(bubble);

			var slider = new Slider
			{
				Minimum = -128,
				Maximum = +128,
				Value = 0,
				Bounds = new Rectangle(48, 640, 320, 48)
			};

			// The lambda captures the bubble variable, which is not reassigned after this point,
			// so the slider moves the third bubble's arrow. Slider values from -128 to 128 pass
			// straight into ArrowOffset, starting at 0.
			slider.ValueChanged += (s, e) =>
			{
				bubble.ArrowOffset = slider.Value;
			};

			Controls.Add(slider);

			var ts = new ToggleSwitch
			{
				Bounds = new Rectangle(48, 400, 160, 64),
				On = "Top",
				Off = "Bottom",
				IsChecked = true
			};

			ts.CheckedChanged += (s, e) =>
			{
				bubble.ArrowPlacement = ts.IsChecked ? Placement.Top : Placement.Bottom;
			};

			Controls.Add(ts);
		}

		/// <summary>
		/// The method is static because the states touch no instance data; they reach this window
		/// through GoTo in the tap handlers. Dark animates only the window color and leaves the
		/// toolbar at whatever color the previous state set. The other four states also animate
		/// ToolbarColorProperty, and Blue's toolbar transition takes 900 against 500 for the rest.
		/// </summary>
		private static VisualStateManager CreateWindowManager()
		{
			return new VisualStateManager(
				new VisualState(
					"Dark",
					new ColorTransition
					{
						Property = Bridezo.Controls.Control.ColorProperty,
						Duration = 500,
						To = Color.Black
					}),
				new VisualState(
					"Light",
					new ColorTransition
					{
						Property = Bridezo.Controls.Control.ColorProperty,
						Duration = 500,
						To = Color.White
					},
					new ColorTransition
					{
						Property = Bridezo.Controls.Window.ToolbarColorProperty,
						Duration = 500,
						To = Color.White
					}
				),
				new VisualState(
					"Orange",
					new ColorTransition
					{
						Property = Bridezo.Controls.Control.ColorProperty,
						Duration = 500,
						To = PhoneColors.Orange
					},
					new ColorTransition
					{
						Property = Bridezo.Controls.Window.ToolbarColorProperty,
						Duration = 500,
						To = PhoneColors.Orange
					}
				),
				new VisualState(
					"Blue",
					new ColorTransition
					{
						Property = Bridezo.Controls.Control.ColorProperty,
						Duration = 500,
						To = PhoneColors.Blue
					},
					new ColorTransition
					{
						Property = Bridezo.Controls.Window.ToolbarColorProperty,
						Duration = 900,
						To = PhoneColors.Blue
					}
				),
				new VisualState(
					"Green",
					new ColorTransition
					{
						Property = Bridezo.Controls.Control.ColorProperty,
						Duration = 500,
						To = PhoneColors.Green
					},
					new ColorTransition
					{
						Property = Bridezo.Controls.Window.ToolbarColorProperty,
						Duration = 500,
						To = PhoneColors.Green
					}
				)
			);
		}

		/// <summary>
		/// Shown fades visibility from 0 to 1 while sliding TranslateYFactor from 0 - 2.2 + 1.1 =
		/// -1.1 to 0 with an elastic ease, both over 2750. Opacity reaches 255 within 500, and a
		/// color goes from transparent to opaque black over 2000 after a delay of 500. Hidden gives
		/// only target values and finishes within 500.
		/// </summary>
		private void CreateCustomVisibilityManager()
		{
			TransitionManager = new VisualStateManager(
				new VisualState(
					"Shown",
					new FloatTransition
					{
						Property = Bridezo.Controls.Base.FormBase.VisibilityProperty,
						From = 0.0f,
						To = 1.0f,
						Tracking = TrackMode.Keep,
						EasingFunction = Bridezo.Animations.LinearEase.Instance,
						Duration = 2750
					},
					new FloatTransition
					{
						Property = Bridezo.Controls.Base.FormBase.TranslateYFactorProperty,
						From = 0f - 2.2f + 1.1f,
						To = 0.0f,
						Tracking = TrackMode.Keep,
						EasingFunction = new ElasticEase { Mode = EasingMode.EaseIn, Oscillations = 5, Springiness = 7.0 },
						Duration = 2750
					},
					new IntTransition
					{
						Property = Bridezo.Controls.Control.OpacityProperty,
						From = 0,
						To = 255,
						Duration = 500
					},
					new ColorTransition
					{
						From = ColorUtil.FromArgb(0, 0, 0, 0),
						To = ColorUtil.FromArgb(255, 0, 0, 0),
						Duration = 2000, Delay = 500
					}
				),
				new VisualState(
					"Hidden",
					new FloatTransition
					{
						Property = Bridezo.Controls.Base.FormBase.VisibilityProperty,
						To = 0.0f,
						Tracking = TrackMode.Keep,
						EasingFunction = Bridezo.Animations.LinearEase.Instance,
						Duration = 500
					},
					new FloatTransition
					{
						Property = Bridezo.Controls.Base.FormBase.TranslateYFactorProperty,
						To = -1.0f,
						Tracking = TrackMode.Keep,
						EasingFunction = PowerEase.InOut,
						Duration = 500
					},
					new ColorTransition
					{
						To = ColorUtil.FromArgb(0, 0, 0, 0),
						Duration = 300
					}
				)
			);
		}

		/// <summary>
		/// This returns a Color where a Shape is expected, relying on an implicit conversion from
		/// Color to Shape, so the default background is black.
		/// </summary>
		protected override Bridezo.Shapes.Shape CreateDefaultBackground()
		{
			return Color.Black;
		}
	}
}
