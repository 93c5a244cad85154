/*
 * A six-stop picker gradient over a 0–20 range, with edge stops that take a chosen color, darker
 * stops beside them and a white middle.
 */
using System.Drawing;
using Bridezo.OpenGL.Native;
using Bridezo.Utils;

namespace Bridezo.Shapes
{
    public class PickerShape : GradientStopShape
    {
        #region Fields
        private Color color = Color.White;
        #endregion

        #region Constructors
        public PickerShape()
        {
            End = 20;
            // The order matters: InvalidateColor writes stops 0, 1, 4 and 5 by index and leaves
            // the white stops 2 and 3 alone.
            GradientStops = new GradientStop[]
            {
                new GradientStop(0,255,24,24,24), new GradientStop(1,255,90,90,90),
                new GradientStop(6,255,255,255,255), new GradientStop(14,255,255,255,255),
                new GradientStop(19,255,90,90,90), new GradientStop(20,255,24,24,24)
            };
        }

        public PickerShape(Color color)
            : this()
        {
            // The setter acts only on change, so passing White keeps the default edge colors.
            Color = color;
        }
        #endregion

        #region Public Properties
        public override Color Color
        {
            get { return color; }
            set
            {
                if (color != value)
                {
                    color = value;
                    InvalidateColor();
                }
            }
        }
        #endregion

        #region Private Methods
        private void InvalidateColor()
        {
            // The dark tone is the color blended with black at weight 128. It goes on stops 1 and
            // 4, and the base color goes on the outer stops 0 and 5.
            GlColor darkColor = (GlColor)ColorUtil.AlphaBlendColor(this.color, Color.Black, 128);
            GlColor baseColor = (GlColor)this.color;
            GradientStop[] stops = GradientStops;
            stops[0].Color = baseColor;
            stops[1].Color = darkColor;
            stops[4].Color = darkColor;
            stops[5].Color = baseColor;
            Invalidate();
        }
        #endregion
    }
}
