/*
 * Where a control sits inside its container. Each side is a distance from the container's edge,
 * or null for a side that is not tied. Tied on both sides, a control is stretched between them;
 * on one side, it keeps its size against that side; on neither, it keeps its place, or with
 * Centered sits in the middle.
 */
using System.Drawing;

namespace Bridezo.Controls
{
    public struct Margin
    {
        public static readonly Margin Zero = new Margin( 0 );
        public static readonly Margin Centered = new Margin() { centered = true };

        private int? left;
        private int? top;
        private int? right;
        private int? bottom;
        private bool centered;
        private bool verticalCentered;

        public Margin( int all )
            : this( all, all, all, all )
        {
        }

        public static implicit operator Margin( int all )
        {
            return new Margin( all );
        }

        public Margin( int? left, int? top, int? right )
            : this( left, top, right, null )
        {
        }

        public Margin( int? left, int? top, int? right, int? bottom )
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
            centered = false;
            verticalCentered = false;
        }

        public int? Left { get { return left; } set { left = value; } }

        /// <summary>
        /// Whether the control is placed in the middle, from top to bottom, where its top and
        /// bottom margins are unset.
        /// </summary>
        public bool VerticalCentered
        {
            get { return verticalCentered; }
            set { verticalCentered = value; }
        }

        public int LeftZero { get { return left ?? 0; } }
        public int TopZero { get { return top ?? 0; } }

        /// <summary>
        /// The left and right margins together.
        /// </summary>
        public int Width { get { return ( left ?? 0 ) + ( right ?? 0 ); } }

        /// <summary>
        /// The top and bottom margins together.
        /// </summary>
        public int Height { get { return ( top ?? 0 ) + ( bottom ?? 0 ); } }

        /// <summary>
        /// The part of the rectangle inside the margin.
        /// </summary>
        public Rectangle LayoutChild( Rectangle rect )
        {
            return new Rectangle( rect.X + LeftZero, rect.Y + TopZero, System.Math.Max( 0, rect.Width - Width ), System.Math.Max( 0, rect.Height - Height ) );
        }

        /// <summary>
        /// Places bounds in a container of the client size.
        /// </summary>
        public Rectangle Layout( Rectangle bounds, Size clientSize )
        {
            int x = bounds.X, width = bounds.Width;
            Place( left, right, clientSize.Width, ref x, ref width );
            int y = bounds.Y, height = bounds.Height;
            if ( VerticalCentered && !top.HasValue && !bottom.HasValue )
                y = ( clientSize.Height - height ) / 2;
            else
                Place( top, bottom, clientSize.Height, ref y, ref height );
            return new Rectangle( x, y, width, height );
        }

        private void Place( int? near, int? far, int space, ref int position, ref int length )
        {
            if ( near.HasValue && far.HasValue )
            {
                position = near.Value;
                length = System.Math.Max( 0, space - near.Value - far.Value );
            }
            else if ( near.HasValue )
                position = near.Value;
            else if ( far.HasValue )
                position = space - far.Value - length;
            else if ( centered )
                position = ( space - length ) / 2;
        }
    }
}
