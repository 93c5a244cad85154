/*
 * Shows one popup menu used as the context menu of a label and two buttons over a gradient
 * background. Each time the menu opens, its handler recolors it by anchor: black for the second
 * button and silver otherwise. The handler also retitles the first item with the anchor button's
 * text, or "Label" when the anchor is not a button. Hiding the page hides the menu, and disposing
 * the page disposes it.
 */
using System.Drawing;
using Bridezo.Controls;
using Bridezo.OpenGL;
using Bridezo.UI;

namespace Testing
{
    /// <summary>
    /// Page for popup menu demonstration.
    /// </summary>
    public class PopupMenuDemo : DemoWindowBase
    {
        private Button button1, button2;
        private Label label;
        private PopupMenu contextMenu;

        public PopupMenuDemo()
        {
            SetTransition(500, TransitionMask.HorizontalFade,TransitionMask.HorizontalFade);
            Controls.Add(new GradientControl { TopColor = Color.Silver, GradientColor = Color.DarkViolet });
            contextMenu = new PopupMenu { Width = 300, Padding = new Margin(4) };
            // The first item's text is overwritten each time the menu opens, and the second item
            // is added disabled.
            contextMenu.Items.Add(new MenuItem { Text = "About...", Enabled = true });
            contextMenu.Items.Add(new MenuItem { Text = "Details...", Enabled = false });
            contextMenu.Items.Add(new MenuItem { Text = "Change Date..." });
            contextMenu.Items.Add(new MenuItem { Text = "Close" });
            contextMenu.ShowContextMenu += delegate
            {
                // b is true for every anchor except button2; for example, the label or button1
                // gives a silver menu with black text.
                var b = contextMenu.AnchorControl != button2;
                contextMenu.Color = b ? Color.Silver : Color.Black;
                contextMenu.TextColor = b ? Color.Black : Color.White;
                // For the label anchor, button is null, so the first item reads "Label".
                var button = contextMenu.AnchorControl as Button;
                if (contextMenu.Items.Count > 0)
                    (contextMenu.Items[0] as TextItem).Text =
                        button != null ? (button.Content as Bridezo.Shapes.StringShape).Text : "Label";
            };

            label = new Label
            {
                Margin = new Margin(24, null, 24, 4),
                Height = FontSprite.Regular.CharHeight * 2,
                LineMode = LineMode.Wrap,
                LineAlignment = Alignment.Center,
                ContextMenu = contextMenu,
                Text = "Tap and Hold a button to open context menu."
            };
            button1 = new Button()
            {
                Bounds = new Rectangle(64, 240, 240, 80),
                Content = "Show Menu 1",
                Color = Color.DarkBlue,
                ContextMenu = contextMenu
            };
            button2 = new Button()
            {
                Bounds = new Rectangle(174, 364, 240, 80),
                Content = "Show Menu 2",
                Color = Color.Silver,
                ContextMenu = contextMenu,
                TextColor = Color.Black
            };
            Controls.Add(label, button1, button2);
        }

        /// <summary>
        /// The menu is never added to Controls, so this page disposes it explicitly before the base
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool dispose)
        {
            if (contextMenu != null)
                contextMenu.Dispose();
            base.Dispose(dispose);
        }

        /// <summary>
        /// Hiding the menu here stops it from staying open after the page starts hiding.
        /// </summary>
        protected override void OnHiding()
        {
            if (contextMenu != null)
            {
                contextMenu.Hide();
                contextMenu.Visible = false;
            }
            base.OnHiding();
        }
    }
}
