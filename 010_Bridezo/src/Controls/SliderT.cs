/*
 * Places each chunk at its index times Width minus Offset, so changing Offset slides the whole
 * row, and the inner collection adds chunks to Controls or removes them as they go in or out of
 * the list. A pan moves Offset with the finger, within the row's two ends, and on release rounds
 * it to a whole chunk.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Bridezo.Controls
{
    /// <summary>
    /// Shows its chunks side by side, each as wide as the slider, from Offset on; a horizontal pan
    /// slides them and settles on the nearest chunk.
    /// </summary>
    public class Slider<T> : CompositeControlBase where T : Control
    {
        private readonly ChunkCollection chunks;
        private int offset;
        /// <summary>
        /// The Offset when the pan began; OnPan measures the drag from it.
        /// </summary>
        private int panOffset;

        public Slider()
        {
            chunks = new ChunkCollection( this );
            ControlFlags |= ControlFlags.CanPan;
        }

        public IList<T> Chunks
        {
            get { return chunks; }
        }

        public int Offset
        {
            get { return offset; }
            set
            {
                offset = value;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        protected override Rectangle GetLayoutArea( Control child, ref Rectangle bounds )
        {
            Rectangle area = ClientBounds;
            // Width 480, Offset 600, index 2: 960 - 600 = 360, so the chunk starts 360 pixels
            // right of the client area's left edge.
            area.Offset( chunks.IndexOf( (T)child ) * Width - offset, 0 );
            bounds = new Rectangle( 0, 0, area.Width, area.Height );
            return area;
        }

        protected internal override void OnBeginPan( PanEventArgs e )
        {
            // The pan's value restarts at Point.Empty, so OnPan reads e.Value.X as the distance
            // dragged since the start.
            e.Handled = e.HorizontalMotion;
            panOffset = offset;
            e.Value = Point.Empty;
        }

        protected internal override void OnPan( PanEventArgs e )
        {
            // Held between 0 and (Count - 1) * Width; with no chunks the upper end is negative and
            // Max gives 0.
            Offset = System.Math.Max( 0, System.Math.Min( panOffset - e.Value.X, ( chunks.Count - 1 ) * Width ) );
        }

        protected internal override void OnEndPan( System.EventArgs e )
        {
            // Rounds to the nearest whole chunk: Width 480 and Offset 700 give 940 / 480 = 1, so
            // 480; Offset 730 gives 960.
            Offset = Width > 0 ? ( offset + Width / 2 ) / Width * Width : 0;
        }

        private class ChunkCollection : System.Collections.ObjectModel.Collection<T>
        {
            private readonly Slider<T> owner;

            public ChunkCollection( Slider<T> owner )
            {
                this.owner = owner;
            }

            protected override void InsertItem( int index, T item )
            {
                base.InsertItem( index, item );
                owner.Controls.Add( item );
            }

            protected override void RemoveItem( int index )
            {
                owner.Controls.Remove( this[ index ] );
                base.RemoveItem( index );
            }
        }
    }
}
