/*
 * Builds a column of buttons, one per demo page; a button creates its page only when tapped and
 * then navigates to it.
 */
using System;
using System.Drawing;
using Bridezo.Controls;
using Bridezo.OpenGL;
using Bridezo.Windows;
using Testing.Pages;

namespace Testing
{
    /// <summary>
    /// The root page: one entry for each demo page, which opens it; the demos come back here.
    /// </summary>
    public class MainPage : Page
    {
        public static FontSprite boldFont = FontSprite.FromData(GlFontFamily.Arial, 16, FontStyle.Bold);

        public MainPage()
        {
            AddEntry("Popup Menu", () => new PopupMenuDemo());
            AddEntry("Textbox", () => new TextboxDemo());
            AddEntry("Textbox 2", () => new TextBoxDemo2());
            AddEntry("Date Picker", () => new DatePickerPage());
            AddEntry("Stack Panel", () => new StackPanelPage());
            AddEntry("Bubbles", () => new BubbleDemo());
        }

        private void AddEntry(string text, Func<Page> createPage)
        {
            // Each button sits 112 pixels below the one before, counted from the controls already
            // added: the third entry has two before it, so it starts at y = 48 + 2 × 112 = 272.
            var button = new Button { Bounds = new Rectangle(48, 48 + Controls.Count * 112, 384, 88), Content = text, Font = boldFont, Color = PhoneColors.MediumDark };
            // The factory runs on every tap, so each visit gets a new page instance.
            button.Tap += (s, e) => NavigateTo(createPage());
            Controls.Add(button);
        }
    }
}
