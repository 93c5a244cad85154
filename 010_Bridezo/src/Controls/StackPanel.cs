/*
 * Lays its controls out one after another, down or across, each as long as it is with its
 * margin; the control of FillControlIndex takes the room that the others leave. Without one, the
 * alignment Far puts the controls at the bottom (or right) end.
 */
using System;
using System.Drawing;

namespace Bridezo.Controls
{
    public enum StackPanelOrientation
    {
        Vertical,
        Horizontal
    }

    public enum StackPanelAlignment
    {
        Near,
        Far
    }

    public class StackPanel : CompositeControlBase
    {
        public StackPanel()
        {
            FillControlIndex = -1;
        }

        public StackPanelOrientation Orientation { get; set; }
        public StackPanelAlignment Alignment { get; set; }
        public int FillControlIndex { get; set; }

        /// <summary>
        /// How long the controls are together, down or across, without the one that fills.
        /// </summary>
        public int ContentLength
        {
            get
            {
                int length = 0;
                for ( int i = 0; i < Controls.Count; i++ )
                    length += i == FillControlIndex ? 0 : GetLength( Controls[ i ] );
                return length;
            }
        }

        private int GetLength( Control control )
        {
            return Orientation == StackPanelOrientation.Vertical ? control.Height + control.Margin.Height : control.Width + control.Margin.Width;
        }

        internal override void OnChildSizeChanged( Control child )
        {
            Invalidate( InvalidationFlag.Layout );
        }

        protected override Rectangle GetLayoutArea( Control child, ref Rectangle bounds )
        {
            bool vertical = Orientation == StackPanelOrientation.Vertical;
            int index = Controls.IndexOf( child );
            int rest = Math.Max( 0, ( vertical ? Height : Width ) - ContentLength );
            int position = FillControlIndex < 0 && Alignment == StackPanelAlignment.Far ? rest : 0;
            for ( int i = 0; i < index; i++ )
                position += i == FillControlIndex ? rest : GetLength( Controls[ i ] );
            int length = index == FillControlIndex ? rest : GetLength( child );
            bounds = vertical ? new Rectangle( 0, position, Width, length ) : new Rectangle( position, 0, length, Height );
            return bounds;
        }
    }
}
