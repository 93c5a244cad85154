/*
 * Builds a black page with a multiline text box. A white text-box-shaped decorator draws the
 * backdrop, and a scroll panel holds an auto-growing text box whose own background and chrome are
 * empty. The box starts filled with the numbers 1 to 99, one per line. On the toolbar, the plus
 * button resets the text, the first menu item loads long Latin filler, and the second runs the
 * page's back command.
 */
using System.Linq;
using System.Drawing;
using Bridezo.UI;
using Bridezo.Shapes;
using Bridezo.Controls;
using Bridezo.Controls.Base;
using Bridezo.Windows;
using System.Text;

namespace Testing
{
    /// <summary>
    /// Demonstration of the multiline controls.
    /// </summary>
    public class TextBoxDemo2 : DemoWindowBase
    {
        private TextBox textBox;

        public TextBoxDemo2()
        {
            Title = "MULTILINE TEXTBOX";
            SetTransition(350);

            // This white shape is the only visible backdrop, because the text box below sets its
            // Background and Chrome to Shape.Empty.
            var decorator = new Decorator()
            {
                Margin = new Margin(0, 64, 14, 8),
                Background = new TextBoxShape()
                {                 
                    Color = Color.White,
                }
            };

            var scrollPanel = new ScrollPanel()
            {
                Margin = new Margin(2, 72, 0, 16),
                ScrollbarColor = Color.White,
                IsFocusable = false
            };
            // AutoHeight lets the box's height follow its text, so the enclosing scroll panel does
            // the scrolling, not the box.
            var textBox = new TextBox()
            {
                AcceptReturn = true,
                Color = Color.White,
                Margin = new Margin(0, 2, 14, null),
                AutoHeight = true,
                Background = Shape.Empty,
                Chrome = Shape.Empty
            };

            // i runs from 1 to 99, giving "1\n2\n…99\n": 99 lines, each ending with a newline.
            var sb = new StringBuilder();
            for (int i = 1; i < 100; i++)
            {
                sb.Append(i);
                sb.Append('\n');
            }
            textBox.Text = sb.ToString();

            scrollPanel.Controls.Add(textBox);
            // The field keeps the box as well; the handlers below capture the local variable,
            // which refers to the same box.
            this.textBox = textBox;


            Controls.Add(decorator);
            Controls.Add(scrollPanel);

            Color = Color.Black;

            // Toolbar is cast with as, so the lines below rely on the page's toolbar being a
            // Toolbar.
            var toolbar = Toolbar as Toolbar;
            var btnPlus = new ToolbarButton() { Content = ImagePool.Plus, Visible = true };
            // Tapping plus replaces the whole text with a single word.
            btnPlus.Tap += delegate { textBox.Text = "Textbox"; };
            // The colour is opaque (alpha 0xFF) with red, green and blue all 0x18, which gives a
            // near-black gray.
            var selectBtn = new Button() { Size = new Size(120, 64), Content = "Select", Color = PhoneColors.FromArgb(0xFF, 0x18, 0x18, 0x18) };
            toolbar.Buttons.Add(selectBtn);
            toolbar.Buttons.Add(btnPlus);
            toolbar.IsMenuButtonVisible = true;

            toolbar.MenuItems.Add(new MenuItem() { Text = "Lorem Ipsum" });
            // Exit reuses the page's back command, and Lorem Ipsum gets its Tap handler below
            // through MenuItems[0], so the order of adding matters.
            toolbar.MenuItems.Add(new MenuItem() { Text = "Exit", Command = Page.BackCommand });
            toolbar.MenuItems[0].Tap += delegate
                {
                    textBox.Text = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Mauris pulvinar venenatis quam, vitae tristique purus ultricies sed. Donec lorem dui, iaculis sed consectetur ac, malesuada in tortor. Donec ac ultricies metus. Pellentesque volutpat consectetur pellentesque. Sed pharetra magna in risus hendrerit vitae congue felis tristique. Nullam vel dui arcu, in placerat magna. Pellentesque in massa pharetra nulla facilisis sodales. Aliquam erat volutpat. Suspendisse eget est mi, ac ultricies lorem. Vivamus ut dolor tellus. Pellentesque ac posuere purus. \n\n Etiam risus leo, posuere a pretium eget, consectetur ac felis. Nam et tellus enim. Nullam consectetur, diam ut malesuada tempus, tortor lacus pulvinar ligula, quis molestie quam sem vel mi. Morbi rutrum magna at libero rutrum nec posuere mauris cursus. Duis imperdiet lacinia sem. Vivamus tempus mauris non quam commodo ut hendrerit nunc interdum. Suspendisse turpis nibh, tincidunt et vulputate non, fermentum nec arcu. Cum sociis natoque penatibus et magnis dis parturient montes, nascetur ridiculus mus. Mauris imperdiet ipsum magna, non bibendum lacus. Fusce vitae sem leo, non faucibus purus. In sagittis massa in turpis sollicitudin sollicitudin. Praesent commodo augue nibh. Ut in magna in massa dignissim bibendum nec molestie quam.\n\nMorbi a mauris risus. Sed facilisis ligula urna, at tempor mauris. Pellentesque habitant morbi tristique senectus et netus et malesuada fames ac turpis egestas. Donec et massa in tellus pellentesque tincidunt. Integer tortor turpis, dignissim non porttitor et, accumsan vel purus. Maecenas pulvinar convallis semper. Vestibulum malesuada augue nec risus dapibus eget sodales velit fringilla. Pellentesque vel nibh feugiat massa sagittis aliquam in a tellus. Sed vitae sem ante. Nam ornare dictum elit at mattis. Aliquam quis ante mi. In at purus eu ligula commodo mollis. Suspendisse sed dui magna. Nunc aliquet sagittis lacus, at luctus mauris commodo non. Mauris consequat auctor dui id mollis. Vestibulum ante ipsum primis in faucibus orci luctus et ultrices posuere cubilia Curae;\n\nEnd of text.\n";
                };
        }
    }
}
