/*
 * Styles of the framework's labels, items and pickers: each sets, besides what every style
 * sets, the fonts and spacing of its kind of control when it applies to one.
 */
using Bridezo.Controls;
using Bridezo.OpenGL;
using Bridezo.Shapes;
using Bridezo.UI;

namespace Bridezo.Windows.Styles
{
    /// <summary>
    /// Name is not applied to the label; StyleDictionary.SetNamed uses it as the key the style is
    /// stored under.
    /// </summary>
    public class LabelStyle : Style
    {
        public FontSprite Font { get; set; }
        public float? FontScale { get; set; }
        public Alignment? Alignment { get; set; }
        public Alignment? LineAlignment { get; set; }
        public string Name { get; set; }

        public override void Apply( Control control )
        {
            // The base settings go first, so the label-only settings below win over them where
            // both touch the same property.
            base.Apply( control );
            Label label = control as Label;
            // Any other control gets only what every style sets.
            if ( label == null )
                return;
            // Null settings leave the label's own values; a set value, even zero, is always
            // applied.
            if ( Font != null )
                label.Font = Font;
            if ( FontScale != null )
                label.FontScale = FontScale.Value;
            if ( Alignment != null )
                label.Alignment = Alignment.Value;
            if ( LineAlignment != null )
                label.LineAlignment = LineAlignment.Value;
            // Unlike the base, which sets text color only where the control has none, this
            // overwrites the label's own text color.
            if ( !TextColor.IsEmpty )
                label.TextColor = TextColor;
        }
    }

    public class TextItemStyle : Style
    {
        public FontSprite Font { get; set; }
        public Margin? Padding { get; set; }

        public override void Apply( Control control )
        {
            base.Apply( control );
            // Controls of other types stop here, after the base settings.
            TextItem item = control as TextItem;
            if ( item == null )
                return;
            if ( Font != null )
                item.Font = Font;
            if ( Padding != null )
                item.Padding = Padding.Value;
        }
    }

    public class NameValueItemStyle : Style
    {
        public float? NameFontScaleFactor { get; set; }
        public FontSprite ValueFont { get; set; }

        public override void Apply( Control control )
        {
            base.Apply( control );
            // NameFontScaleFactor and ValueFont reach only a NameValueItem, and only when set.
            NameValueItem item = control as NameValueItem;
            if ( item == null )
                return;
            if ( NameFontScaleFactor != null )
                item.NameFontScaleFactor = NameFontScaleFactor.Value;
            if ( ValueFont != null )
                item.ValueFont = ValueFont;
        }
    }

    public class TitleDetailsImageItemStyle : Style
    {
        public FontSprite TitleFont { get; set; }
        public FontSprite DetailsFont { get; set; }

        public override void Apply( Control control )
        {
            base.Apply( control );
            // The title and details fonts are set independently, so a style may change just one of
            // them.
            TitleDetailsImageItem item = control as TitleDetailsImageItem;
            if ( item == null )
                return;
            if ( TitleFont != null )
                item.TitleFont = TitleFont;
            if ( DetailsFont != null )
                item.DetailsFont = DetailsFont;
        }
    }

    public class PickerStyle : Style
    {
        public int ItemHeight { get; set; }
        public Shape Lens { get; set; }
        public bool IsCyclic { get; set; }
        public PickerMode Mode { get; set; }

        public override void Apply( Control control )
        {
            base.Apply( control );
            Picker picker = control as Picker;
            if ( picker == null )
                return;
            // A height of zero or less counts as unset and leaves the picker's own item height.
            if ( ItemHeight > 0 )
                picker.ItemHeight = ItemHeight;
            if ( Lens != null )
                picker.Lens = Lens;
            // IsCyclic and Mode have no unset state and are always copied, so a style that leaves
            // them alone resets any picker it applies to to false and the enum's default.
            picker.IsCyclic = IsCyclic;
            picker.Mode = Mode;
        }
    }

    /// <summary>
    /// The visual state managers of items.
    /// </summary>
    public static class ItemStateManagers
    {
        /// <summary>
        /// A selected item shows in white.
        /// </summary>
        public static readonly VisualStateManager ItemManagerWhiteSelection = new VisualStateManager( new VisualState[]
        {
            new VisualState( VState.Selected, new ColorTransition() { Property = Control.TextColorProperty, To = System.Drawing.Color.White, Duration = 100 } ),
            new VisualState( VState.Unselected )
        } );
    }
}
