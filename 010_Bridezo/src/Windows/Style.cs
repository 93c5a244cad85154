using Bridezo.Controls;

namespace Bridezo.Windows
{
    /// <summary>
    /// Settings that a control takes on when it is first laid out, before its own defaults.
    /// </summary>
    public class Style
    {
        public virtual void Apply( Control control )
        {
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
