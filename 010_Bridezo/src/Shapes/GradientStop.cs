using Bridezo.OpenGL.Native;

namespace Bridezo.Shapes
{
    /// <summary>
    /// Which side of a bubble its arrow is on, or Hide for none.
    /// </summary>
    public enum Placement
    {
        Top,
        Bottom,
        Left,
        Right,
        Hide
    }

    /// <summary>
    /// How a gradient stop's offset counts: Relative, as a share of the shape's length between
    /// the gradient's Start and End; Absolute, in pixels from the stop before.
    /// </summary>
    public enum StopType
    {
        Relative,
        Absolute
    }

    /// <summary>
    /// One color of a GradientStopShape and where it stands.
    /// </summary>
    public struct GradientStop
    {
        public GradientStop( int offset, System.Drawing.Color color )
            : this( offset, color.A, color.R, color.G, color.B )
        {
        }

        public GradientStop( int offset, int a, int r, int g, int b )
            : this()
        {
            Offset = offset;
            Color = new GlColor( a, r, g, b );
        }

        public int Offset { get; set; }
        public StopType Type { get; set; }
        public GlColor Color { get; set; }
    }
}
