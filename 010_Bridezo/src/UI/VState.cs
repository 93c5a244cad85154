/*
 * Names visual states as string constants, so all code that switches a control between states uses
 * one spelling for each state name.
 */
namespace Bridezo.UI
{
    public static class VState
    {
        // Common
        public const string Normal = "Normal";
        /// <summary>
        /// Holds the same string as ButtonPressed, so comparing by value cannot tell these two
        /// states apart.
        /// </summary>
        public const string Pressed = "Pressed";
        public const string Disabled = "Disabled";
        public const string Enabled = "Enabled";

        // Focus
        public const string Focused = "Focused";
        public const string Unfocused = "Unfocused";

        // Selection
        public const string Selected = "Selected";
        public const string Unselected = "Unselected";

        // Checked
        public const string Checked = "Checked";
        public const string Unchecked = "Unchecked";

        // Opaque
        public const string Shown = "Shown";
        public const string Hidden = "Hidden";

        // Button
        public const string ButtonPressed = "Pressed";
        /// <summary>
        /// Pairs with ButtonPressed, whose value "Pressed" is also Pressed's value.
        /// </summary>
        public const string ButtonReleased = "Released";
    }
}
