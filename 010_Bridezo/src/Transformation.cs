/*
 * Transformations a control or a shape is drawn with. A control holds one chain of them, joined
 * with the | operator and applied in chain order; scales and rotations turn about the centre of
 * what they are applied to.
 */
using Bridezo.OpenGL.Native;

namespace Bridezo
{
    public enum RotateAxis
    {
        XAxis,
        YAxis,
        ZAxis,
        X = XAxis,
        Y = YAxis,
        Z = ZAxis
    }

    public abstract class Transformation
    {
        private Transformation next;

        public Transformation Next
        {
            get { return next; }
        }

        /// <summary>
        /// Appends the right chain to the end of the left one; a null side gives the other side.
        /// </summary>
        public static Transformation operator |( Transformation left, Transformation right )
        {
            if ( left == null )
                return right;
            if ( right == null )
                return left;
            Transformation last = left;
            while ( last.next != null )
                last = last.next;
            last.next = right;
            return left;
        }

        /// <summary>
        /// Applies the transformation to the current GL matrix for something of the given size.
        /// </summary>
        protected internal abstract void Apply( float width, float height );
    }

    public class ScaleTransform : Transformation
    {
        public static readonly ScaleTransform Zero2D = new ScaleTransform( 0f, 0f );
        public static readonly ScaleTransform One = new ScaleTransform( 1f, 1f );

        private float scaleX = 1f;
        private float scaleY = 1f;

        public ScaleTransform()
        {
        }

        public ScaleTransform( float scaleX, float scaleY )
        {
            this.scaleX = scaleX;
            this.scaleY = scaleY;
        }

        public float ScaleX { get { return scaleX; } set { scaleX = value; } }
        public float ScaleY { get { return scaleY; } set { scaleY = value; } }

        protected internal override void Apply( float width, float height )
        {
            if ( scaleX == 1f && scaleY == 1f )
                return;
            gl.Translatef( width / 2, height / 2, 0 );
            gl.Scalef( scaleX, scaleY, 1f );
            gl.Translatef( -width / 2, -height / 2, 0 );
        }
    }

    public class RotateTransform : Transformation
    {
        private RotateAxis axis = RotateAxis.ZAxis;
        private float angle;

        public RotateAxis Axis { get { return axis; } set { axis = value; } }
        public float Angle { get { return angle; } set { angle = value; } }

        /// <summary>
        /// Where the axis goes through, down the control, from 0 to its height; unset, the middle.
        /// </summary>
        public float? OrigY { get; set; }

        protected internal override void Apply( float width, float height )
        {
            if ( angle == 0f )
                return;
            float y = OrigY ?? height / 2;
            gl.Translatef( width / 2, y, 0 );
            gl.Rotatef( angle, axis == RotateAxis.XAxis ? 1 : 0, axis == RotateAxis.YAxis ? 1 : 0, axis == RotateAxis.ZAxis ? 1 : 0 );
            gl.Translatef( -width / 2, -y, 0 );
        }
    }

    public class TranslateTransform : Transformation
    {
        private float x, y, z;

        public TranslateTransform()
        {
        }

        public TranslateTransform( float x, float y, float z )
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float X { get { return x; } set { x = value; } }
        public float Y { get { return y; } set { y = value; } }
        public float Z { get { return z; } set { z = value; } }

        protected internal override void Apply( float width, float height )
        {
            gl.Translatef( x, y, z );
        }
    }
}
