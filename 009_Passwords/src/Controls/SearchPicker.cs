/*
 * Provides a filter box that swings into view. It starts invisible, fully transparent and tilted
 * 70 degrees about the X axis. Setting IsShowing asks the class-wide visual state manager for the
 * "Show" or "Hide" state, which animates the tilt through PickerRotationProperty together with
 * opacity and visibility. Typed text is passed on as this control's own TextChanged event and read
 * back through Filter. The clear button raises ClearCommand, which OnCommand catches to empty and
 * refocus the box.
 */
using System;
using System.Drawing;
using Bridezo;
using Bridezo.Controls;
using Bridezo.OpenGL;
using Bridezo.Shapes;
using Bridezo.Windows;
using Bridezo.Windows.Styles;
using Bridezo.UI;

namespace Passwords.Controls
{
    public class SearchPicker : Panel
    {
        private Label title;
        private TextBox textBox;
        private Button clearButton;

        /// <summary>
        /// Also assigned as the panel's Transformation in the constructor, so changing its Angle
        /// tilts the whole panel at once.
        /// </summary>
        private RotateTransform pickerRotation;

        /// <summary>
        /// Lets the Show and Hide transitions read and write the protected PickerRotation by name;
        /// without this accessor the tilt could not be animated.
        /// </summary>
        public static readonly PropertyAccessor<SearchPicker, float> PickerRotationProperty = PropertyAccessor.Register<SearchPicker, float>(
            "PickerRotation",
            c => c.PickerRotation,
            (c, v) => c.PickerRotation = v
        );
        private const float HiddenAngle = 70; //angle when picker is hidden
        public SearchPicker()
        {
            this.Visible = false;
            this.Opacity = 0;
            this.pickerRotation = new RotateTransform
            {
                Axis = RotateAxis.X,
                Angle = HiddenAngle,
                OrigY = 0
            };
            this.Transformation = pickerRotation;

            this.Background = Color.Black;

            this.title = new Label()
            {
                Text = "Filter"
          ,
                Margin = new Margin(8, 8, 8, null),
                Height = 32,
                LineAlignment = Alignment.Near
            };

            this.textBox = new TextBox()
            {
                Margin = new Margin(8, null, 8, 5),
                Height = 64,
            };
            this.textBox.TextChanged += new EventHandler(OnTextChanged);
            // The button is not focusable, so tapping it does not pull focus away from the text
            // box; it uses the same bottom margin and height as the box so the two line up.
            this.clearButton = new Button()
            {
                Content = Bridezo.Images.SysImages.Cancel,
                TextColor = PhoneColors.Black,
                Color = Color.Transparent,
                Margin = new Margin(null, null, 8, 5),
                Size = new Size(64, 64),
                Command = ClearCommand,
                IsFocusable = false,
                StyleName = "ClearFilterButton",
                Chrome = Shape.Empty
            };
            Height = 128;
            Controls.Add(title, textBox, clearButton);
        }

        /// <summary>
        /// Raises the inner box's change again with this picker as sender, so listeners need not
        /// know about the TextBox inside.
        /// </summary>
        void OnTextChanged(object sender, EventArgs e)
        {
            if (TextChanged != null) TextChanged(this, EventArgs.Empty);
        }
        public event EventHandler TextChanged;

        protected override void OnCommand(CommandEventArgs args)
        {
            if (args.Command == ClearCommand)
            {
                // Clearing keeps the picker open: the box is emptied, focused and the on-screen
                // keyboard shown again so the user can type straight away; Handled is set, but the
                // command is still passed on to the base class.
                textBox.Text = String.Empty;
                textBox.Focus();
                Window.IsKeyboardVisible = true;
                args.Handled = true;
            }
            base.OnCommand(args);
        }

        protected float PickerRotation
        {
            get { return pickerRotation.Angle; }
            // Invalidating the transformation makes each animation step redraw with the new angle;
            // only the angle changes, while the transform object stays the same.
            set { pickerRotation.Angle = value; Invalidate(InvalidationFlag.Transformation); }
        }

        public static readonly Command ClearCommand = new Command();
        public static readonly Command FilterCommand = new Command();
        private bool isShowing;
        public bool IsShowing
        {
            get
            {
                return isShowing;
            }
            set
            {
                // Only a real change calls OnShowChanged, so setting the same value twice neither
                // restarts the animation nor clears the text.
                if (isShowing != value)
                {
                    isShowing = value;
                    OnShowChanged();
                }
            }
        }
        protected virtual void OnShowChanged()
        {
            // Visible must be set true before the Show state runs, because only the Hide state
            // turns it off again, at the end of its 500 ms.
            if (isShowing)
            {
                textBox.Text = String.Empty;
                Visible = true;
                Window.IsKeyboardVisible = true;
                textBox.Focus();
            }
            else
            {
                // Both branches empty the text, so the picker always opens and closes with an
                // empty filter.
                textBox.Text = String.Empty;
            }
            SetState(isShowing ? "Show" : "Hide");
            Invalidate(InvalidationFlag.Layout);
        }

        public string Filter
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }

        static SearchPicker()
        {
            // Show tilts from 70 to 0 degrees over 500 ms while opacity rises from 0 to 255 in
            // only 100 ms, so the panel is fully opaque early in the swing; Hide runs the tilt,
            // the fade and Visible=false together over 500 ms.
            VisualState[] states = new VisualState[]
      {
        new VisualState("Show", 
          new FloatTransition() 
          { 
            Property = PickerRotationProperty, 
            From = HiddenAngle, 
            To = 0, 
            Duration = 500, 
            Tracking = TrackMode.Keep 
          },
          new IntTransition() 
          {
            Property = Control.OpacityProperty,
            From = 0,
            To = 255,
            Tracking = TrackMode.Keep,
            Duration = 100
          }
        ),
        new VisualState("Hide",
          new FloatTransition() { Property = PickerRotationProperty, To = HiddenAngle, Duration = 500, Tracking = TrackMode.Keep },
          new IntTransition() 
          { 
            Property = Control.OpacityProperty,
            To = 0,
            Tracking = TrackMode.Keep,
            Duration = 500
          },
          new BoolTransition() 
          { 
            Property = Control.VisibleProperty, 
            To = false, 
            Tracking = TrackMode.Keep,
            Duration = 500
          }
        )
      };

            VisualStateManager manager = new VisualStateManager(states);

            // Registered once per type in the static constructor, so every SearchPicker shares
            // these states and SetState in OnShowChanged resolves "Show" and "Hide" from here.
            VisualStateManager.RegisterClassManager(typeof(SearchPicker), manager);
        }
    }
}
