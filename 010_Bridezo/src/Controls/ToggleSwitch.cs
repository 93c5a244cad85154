/*
 * A switch that a tap turns on or off: the text for its state, On or Off, and beside it a track
 * with a thumb, at the track's right end in the accent color while the switch is on, at its left
 * end while it is off.
 */
using System;
using System.Drawing;
using Bridezo.OpenGL;
using Bridezo.Shapes;
using Bridezo.Windows;

namespace Bridezo.Controls
{
    public class ToggleSwitch : Control
    {
        private const int TrackWidth = 72;
        /// <summary>
        /// The track is 72 by 36 pixels and the thumb a 36-pixel square, so the thumb covers half
        /// the track.
        /// </summary>
        private const int ThumbSize = 36;

        private readonly StringShape text = new StringShape() { LineAlignment = Alignment.Center };
        private readonly RectBorderShape track = new RectBorderShape();
        private readonly RectangleShape thumb = new RectangleShape();
        private bool isChecked;
        private string on;
        private string off;

        public event EventHandler CheckedChanged;

        public ToggleSwitch()
        {
            Shapes.AddLast( text );
            Shapes.AddLast( track );
            Shapes.AddLast( thumb );
        }

        public string On
        {
            get { return on; }
            set
            {
                on = value;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        public string Off
        {
            get { return off; }
            set
            {
                off = value;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                // Setting the same value does nothing: no layout and no CheckedChanged.
                if ( isChecked == value )
                    return;
                isChecked = value;
                // Layout is where the text, the thumb's place and its color are set, so a new
                // state needs it.
                Invalidate( InvalidationFlag.Layout );
                if ( CheckedChanged != null )
                    CheckedChanged( this, EventArgs.Empty );
            }
        }

        protected internal override void OnTap( TapEventArgs e )
        {
            // The state flips before the base handlers run, so they see the new value.
            IsChecked = !isChecked;
            base.OnTap( e );
        }

        protected override void OnLayout()
        {
            base.OnLayout();
            Rectangle client = ClientBounds;
            // The track sits at the right of the client area, centered up and down: client 0, 0,
            // 300, 60 gives x 228, y 12.
            Rectangle bounds = new Rectangle( client.Right - TrackWidth, client.Y + ( client.Height - ThumbSize ) / 2, TrackWidth, ThumbSize );
            text.Text = isChecked ? on : off;
            text.Color = TextColor;
            // The text gets the width left of the track and the full height.
            text.Bounds = new Rectangle( client.X, client.Y, client.Width - TrackWidth, client.Height );
            track.Bounds = bounds;
            // On, the thumb is at 228 + 72 - 36 = 264, the track's right end; off, it is at 228.
            thumb.Bounds = new Rectangle( isChecked ? bounds.Right - ThumbSize : bounds.X, bounds.Y, ThumbSize, ThumbSize );
            thumb.Color = isChecked ? PhoneColors.Accent : PhoneColors.White;
        }
    }
}
