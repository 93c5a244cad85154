/*
 * Page for editing a password item's value. Each change in the text box recomputes a strength
 * score, moves a read-only slider and animates the slider's fill colour by strength level. A type
 * drop-down and a Generate button open a length picker for the chosen type, passing the current
 * item. OK copies the box text into the item before the base handling runs, and assigning an item
 * copies its value into the box. View state saves the item and the selected type index and
 * restores both.
 */
namespace Passwords.Pages
{
    using System;
    using System.Drawing;
    using System.Linq;
    using Bridezo;
    using Bridezo.Controls;
    using Bridezo.Navigation;
    using Bridezo.OpenGL;
    using Bridezo.Resources.Shapes;
    using Bridezo.UI;
    using Passwords.Biz;
    using Passwords.Controls;
    using Passwords.Models;
    using Passwords.Utils;
    using Bridezo.Windows;

    public class PasswordPicker : ItemPickerPage
    {
        /// <summary>
        /// The drop-down's SelectedItemIndex indexes this array in OnGeneratePassword, so the array
        /// order must match the drop-down's items.
        /// </summary>
        private static readonly PasswordType[] types = new[] { PasswordType.Numeric, PasswordType.Alpha, PasswordType.Alphanumeric, PasswordType.Complex };
        /// <summary>
        /// Registered so StrengthColor can be animated; the getter and setter route to the slider's
        /// fill colour.
        /// </summary>
        public static PropertyAccessor<PasswordPicker, Color> StrengthColorProperty = PropertyAccessor.Register<PasswordPicker, Color>("StrengthColor", c => c.StrengthColor, (c, v) => c.StrengthColor = v);

        /// <summary>
        /// Upper bound of both the slider and the clamped strength score; min is the slider's lower
        /// bound.
        /// </summary>
        private const int max = 130; 
        
        private const int min = 2;

        private TextBox passwordBox;
        private Slider strengthSlider;
        private DropDownBox dropDown;

        /// <summary>
        /// Snapshot returned by OnSaveViewState and read back in OnLoadViewState.
        /// </summary>
        private class Bag
        {
            public PasswordItem Item;
            public int index;
        }

        private bool focus;
        
        public PasswordPicker()
        {
            BackTransition = PageTransitionMode.FromBottom;
            SetTransition(300, TransitionMask.Zoom, TransitionMask.Opacity);
           
            Title = "EDIT PASSWORD";

            ScrollStackPanel p = new ScrollStackPanel()
            {
                Margin = new Bridezo.Controls.Margin(20, 0, 20, 0)
            };

            passwordBox = new TextBox
            {
                Margin = new Bridezo.Controls.Margin(0, 10, 0, 0),
                AutoHeight = false, 
                Height = 64
            };

            Label strengthLabel = new Label("Strength")
            {
                 Margin = new Bridezo.Controls.Margin(0, 20, 0, 0)
            };


            strengthSlider = new Slider()
            {
                Margin = new Bridezo.Controls.Margin(0, 2, 0, 0),
                Height = 48,
                Readonly = true,
                Minimum = min,
                Maximum = max,
                Value = 30
            };

            Panel strengthTextContainer = new Panel()
            {
                Margin = Bridezo.Controls.Margin.Zero,
                Height=32,
                Controls =
                {
                    new Label("weak") { FontScale = 0.5f, AutoSize = false, Alignment = Alignment.Left, Margin = Bridezo.Controls.Margin.Zero,LineAlignment=Alignment.Left },
                    new Label("medium") { FontScale = 0.5f, AutoSize = false, Alignment = Alignment.Center, Margin = Bridezo.Controls.Margin.Zero,LineAlignment=Alignment.Left },
                    new Label("strong") { FontScale = 0.5f, AutoSize = false, Alignment = Alignment.Right, Margin = Bridezo.Controls.Margin.Zero,LineAlignment=Alignment.Left },
                }
            };

            Label typeLabel = new Label("Type")
            {
                Margin = new Bridezo.Controls.Margin(0, 10, 0, 0)
            };

            dropDown = new DropDownBox()
            {
                Margin = new Bridezo.Controls.Margin(0, 10, 0, 0),
                ItemHeight = 64,
            };
            // Items are built on demand: each PasswordType value becomes a text item showing its
            // enum name.
            dropDown.GetVirtualItem += dropDown_GetVirtualItem;

            Button generateButton = new Button()
            {
                Margin = new Bridezo.Controls.Margin(0, 20, 0, 0),
                Height = 64,
                Content = "Generate"
            };
            generateButton.Tap += OnGeneratePassword;
            
            p.Controls.Add(
                    passwordBox ,
                    strengthLabel,
                    strengthSlider,
                    strengthTextContainer,
                    typeLabel,
                    dropDown,
                    generateButton
            );

            this.Controls.Add(p);

       
            passwordBox.TextChanged += OnPasswordTextChanged;
            dropDown.ItemsSource = types;
            // Index 1 selects Alpha as the default type.
            dropDown.SelectedItemIndex = 1;
        }

        public PasswordPicker(bool focus) : this()
        {
            this.focus = focus;
        }

        public Color StrengthColor
        {
            get { return this.strengthSlider.FillColor; }
            set
            {
                // The slider is left untouched when the colour is unchanged.
                if (StrengthColor != value)
                {
                    this.strengthSlider.FillColor = value;
                }
            }
        }

        private void dropDown_GetVirtualItem(object sender, ItemEventArgs e)
        {
            PasswordType pt = (PasswordType)e.Value;
            e.Item = new TextItem(pt.ToString());
        }

        private void OnGeneratePassword(object sender, TapEventArgs e)
        {
            // The selected index picks from types in drop-down order; for example, index 3 gives
            // Complex.
            PasswordType type = types[dropDown.SelectedItemIndex];

            LengthPicker lp = new LengthPicker(type)
            {
                Item=PasswordItem
            };

            NavigateTo(lp,PageTransitions.FromBottom);
        }

        protected override void OnShown()
        {
            base.OnShown();
        }

        private void OnPasswordTextChanged(object sender, EventArgs e)
        {
            // The score is clamped to 3 through 130. For example, a GetStrength result of 200 sets
            // the slider to 130, and 0 sets it to 3.
            int strength = Math.Max(3, Math.Min(max, PasswordUtility.GetStrength(this.passwordBox.Text)));
            this.strengthSlider.Value = strength;
            SetStrengthColor(strength);

            // Any edit enables Save, even one that restores the original text.
            IsSaveEnabled = true;
        }

        private void SetStrengthColor(int strength)
        {
            PasswordStrengthLevel level = PasswordUtility.GetLevelFromValue(strength);
            // The colour goes through StrengthColorProperty as a 100-duration transition toward
            // the level's colour rather than being set directly.
            ColorTransition tr = new ColorTransition(100, null, GetColorFrom(level));
            StrengthColorProperty.Animate(this, tr);
        }

        private Color GetColorFrom(PasswordStrengthLevel level)
        {
            switch (level)
            {
                case PasswordStrengthLevel.Weak: return PhoneColors.Red;
                case PasswordStrengthLevel.Medium: return PhoneColors.Yellow;
                case PasswordStrengthLevel.Good: return PhoneColors.Green;
                // Any level other than Weak, Medium or Good maps to lime.
                default: return PhoneColors.Lime;
            }
        }

        protected override void OnOK(object sender, CommandEventArgs e)
        {
            // The text is written into the item before base.OnOK runs, so the base handling sees
            // the edited value.
            this.PasswordItem.Value = this.passwordBox.Text;
            base.OnOK(sender, e);
        }

        protected override void OnPasswordItemChanged(PasswordItem item)
        {
            // A null item clears the box.
            this.passwordBox.Text = item != null ? item.Value : string.Empty;
            base.OnPasswordItemChanged(item);
        }

        public override void OnLoadViewState(object viewState)
        {
            // Any other state object, including null, is ignored and leaves the page unchanged.
            var bag = viewState as Bag;
            
            if (bag != null)
            {
                this.PasswordItem = bag.Item;
                this.dropDown.SelectedItemIndex = bag.index;
            }
        }

        public override object OnSaveViewState()
        {
            return new Bag()
            {
                Item = this.PasswordItem,
                index = this.dropDown.SelectedItemIndex
            };
        }
    }
}
