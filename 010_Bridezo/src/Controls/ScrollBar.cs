/*
 * The base of scroll bars: a value from the minimum to the maximum less one page (LargeChange),
 * shown by the gripper's place and size.
 */
using Bridezo.Shapes;

namespace Bridezo.Controls
{
    public abstract class ScrollBar : Control
    {
        protected int minimum;
        protected int maximum = 100;
        protected int position;
        protected int largeChange = 10;

        public int LargeChange
        {
            get { return largeChange; }
            set
            {
                largeChange = value;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        public int Value
        {
            get { return position; }
            set
            {
                position = value;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        protected abstract Shape Gripper { get; }
    }
}
