using System.Drawing;
using Bridezo.Controls;
using Bridezo.Shapes;
using Bridezo.UI;

namespace Bridezo.Windows
{
    /// <summary>
    /// Settings that a control takes on when it is first laid out, before its own defaults: each
    /// one that the style sets, and a background, chrome or colours only where the control has
    /// none.
    /// </summary>
    public class Style
    {
        public Shape Background { get; set; }
        public Shape Chrome { get; set; }
        public Color Color { get; set; }
        public Color TextColor { get; set; }
        public int? Opacity { get; set; }
        public Margin? Margin { get; set; }
        public VisualStateManager StateManager { get; set; }

        public virtual void Apply( Control control )
        {
            if ( Background != null && control.Background == null )
                control.Background = Background;
            if ( Chrome != null && control.Chrome == null )
                control.Chrome = Chrome;
            if ( !Color.IsEmpty )
                control.Color = Color;
            if ( !TextColor.IsEmpty && control.TextColor.IsEmpty )
                control.TextColor = TextColor;
            if ( Opacity != null )
                control.Opacity = Opacity.Value;
            if ( Margin != null )
                control.Margin = Margin.Value;
            if ( StateManager != null && control.StateManager == null )
                control.StateManager = StateManager;
        }

        /// <summary>
        /// A render style given as a style: Quad draws the control as a plain rectangle, the
        /// others leave it its own look.
        /// </summary>
        public static implicit operator Style( Bridezo.Visuals.RenderStyle style )
        {
            return style == Bridezo.Visuals.RenderStyle.Quad ? new QuadStyle() : new Style();
        }

        private class QuadStyle : Style
        {
            public override void Apply( Control control )
            {
                control.Background = new Bridezo.Shapes.BackgroundShape();
            }
        }
    }
}
