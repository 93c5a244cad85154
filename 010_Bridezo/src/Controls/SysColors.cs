/*
 * Fixed colors the controls share: a dark gray for dialogs, white dialog text, a near-black for
 * buttons, and the phone's accent for highlighted items.
 */
using System.Drawing;
using Bridezo.Windows;

namespace Bridezo.Controls
{
    public static class SysColors
    {
        public static readonly Color DialogColor = Color.FromArgb( 64, 64, 64 );
        public static readonly Color DialogTextColor = Color.White;
        public static readonly Color ButtonColor = Color.FromArgb( 0x18, 0x18, 0x18 );
        public static readonly Color HighlightedItemColor = PhoneColors.Accent;
    }
}
