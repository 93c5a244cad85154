/*
 * Builds a dark, Metro-styled page with a scrolling vertical stack that holds a multiline text box
 * and two drop-down boxes, each preceded by a label. Both drop-downs share one handler, which
 * turns each source string into a text item drawn with the shared item font.
 */
using Bridezo.Controls;
using Bridezo.Windows;
using Bridezo.OpenGL;

namespace Testing.Pages
{
    public class StackPanelPage : DemoWindowBase
    {
        private string[] colorNames = new string[] { "red", "green", "blue", "orange", "lime" };
        private string[] yesNoUnknown = new string[] { "yes", "no", "unknown"};


        public StackPanelPage()
        {
            InitializePage();
        }

        private void InitializePage()
        {
            Title = "SCROLLSTACKPANEL";
            Styles = new Bridezo.Windows.Styles.MetroStyles();
            Color = PhoneColors.Dark;

            // add controls
            var stack = new ScrollStackPanel()
            {
                Margin = Margin.Zero,
            };
            var textBox = new TextBox()
                {
                   Height = 64,
                   Margin = new Margin(0, 0, 24, 10),
                   AutoHeight = true,
                   AcceptReturn = true,
                   Padding = new Margin(10, 17, 10, 17)
                };

            var dropDownBox = new DropDownBox()
                {
                    Margin = new Margin(0, 0, 24, 20)
                };

            var lblInfo = new Label("Info");
            var lblColor = new Label("Accent color");
            var lblType = new Label("Known type");

            var dropDownBox2 = new DropDownBox()
            {
                Margin = new Margin(0, 0, 24, 20)
            };


            // Both boxes can share one handler because it reads only the value it is given and
            // never the sender.
            dropDownBox.GetVirtualItem += dropDownBox_GetVirtualItem;
            dropDownBox2.GetVirtualItem += dropDownBox_GetVirtualItem;

            // The order of adding sets the top-to-bottom order in the stack, so each label sits
            // directly above the control it names.
            stack.Controls.Add(lblInfo);
            stack.Controls.Add(textBox);
            stack.Controls.Add(lblColor);
            stack.Controls.Add(dropDownBox);
            stack.Controls.Add(lblType);
            stack.Controls.Add(dropDownBox2);
            Controls.Add(stack);

            dropDownBox.ItemsSource = colorNames;
            dropDownBox2.ItemsSource = yesNoUnknown;
        }

        /// <summary>
        /// The value is cast with as, so a value that is not a string yields a null Text instead of
        /// an exception.
        /// </summary>
        void dropDownBox_GetVirtualItem(object sender, ItemEventArgs e)
        {
            e.Item = new TextItem()
            {
                Text = e.Value as string,
                Font = FontPool.ItemFont
            };
        }

     }
}
