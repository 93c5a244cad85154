/*
 * A tooltip that wraps one Bubble holding its buttons and keeps its own size equal to the
 * bubble's. CalculatePosition places it centred above the anchor, or below it when there is no
 * room above. It clamps the result to the screen and moves the bubble's arrow by however far the
 * box was shifted, so the arrow still points at the anchor.
 */
using System;
using System.Drawing;

using Bridezo.Controls.Base;
using Bridezo.Controls.Classes;
using Bridezo.Shapes;

namespace Bridezo.Controls.Forms
{
	public class ToolTip : ToolTipBase
	{
		private Bubble bubble;
		private readonly System.Collections.Generic.List<ImageButton> buttons = new System.Collections.Generic.List<ImageButton>();

		public ToolTip()
		{
			bubble = new Bubble();
			// Keeps the tooltip's Size in step whenever the bubble resizes itself, for example
			// after buttons are added.
			bubble.SizeChanged += OnBubbleSizeChanged;
			bubble.Margin = Margin.Zero;
			VisibleControls.AddFirst(bubble);
			Size = bubble.Size;
		}

		public BubbleButtonCollection Items { get { return bubble.Buttons; } }

		/// <summary>
		/// The older windows' image buttons, all of ButtonSize.
		/// </summary>
		public System.Collections.Generic.List<ImageButton> Buttons { get { return buttons; } }
		public Size ButtonSize { get; set; }

		private void OnBubbleSizeChanged( object sender, EventArgs e )
		{
			Size = bubble.Size;
		}

		public override void CalculatePosition()
		{
			Rectangle rect = AnchorBounds;
			Point center = AnchorControl.PointToScreen( rect.Location );
			center.X += rect.Width/2;
			int middle = Width/2;
			int arrowCenter = middle;
			// Tries above the anchor first; the arrow sits at the bottom edge, hence
			// Placement.Bottom.
			int y = center.Y - Height;
			Placement placement = Placement.Bottom;
			if( y < 0 )
			{
				y = center.Y + rect.Height;
				placement = Placement.Top;
			}

			int x = center.X - arrowCenter;
			if( x < 0 )
			{
				// With Width 200 and the anchor centre at x 50, x is -50, so the box moves to 0
				// and arrowCenter becomes 50. ArrowOffset is then -50, pointing left of the
				// bubble's middle.
				arrowCenter += x;
				x = 0;
			}
			else if( x + Width > Screen.Width )
			{
				// With a screen 480 wide, Width 200 and the centre at 440, x is 340 and d is 60.
				// The box moves to 280 and ArrowOffset becomes +60.
				int d = x + Width - Screen.Width;
				arrowCenter += d;
				x -= d;
			}
			if( y < 0 )
			{
				y = 0;
			}
			else if( y + Height > Screen.Height )
			{
				y = Screen.Height - Height;
			}

			Location = new Point( x, y );
			bubble.ArrowPlacement = placement;
			bubble.ArrowOffset = arrowCenter - middle;
		}

		protected override void OnLayout()
		{
			bubble.Size = Size;
			base.OnLayout();
		}
	}
}
