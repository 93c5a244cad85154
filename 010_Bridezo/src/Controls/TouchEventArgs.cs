/*
 * Tracks a single touch gesture from touch-down through each move, recording start, current and
 * previous positions along with Environment.TickCount millisecond ticks. Setting StartPosition
 * begins a new gesture and clears its state. Each later Position assignment shifts the previous
 * sample into lastPos and lastTick. The offset from the start gives Direction, motion detection
 * and the axis tests. The last two samples give Distance and the velocity values. Callers must set
 * StartPosition before any Position so the offsets and ticks describe the same gesture.
 */
using System;
using System.Drawing;

namespace Bridezo.Controls
{
	/// <summary>
	/// Classes the touch event arguments.
	/// </summary>
	public class TouchEventArgs : CancelEventArgs
	{
		public const float LongFlickVelocity = .20f;
		private const int MinMotionDistance = 3;
		/// <summary>
		/// Compared with the straight-line pixel distance from StartPosition to Position in
		/// DetectMotion.
		/// </summary>
		const double motionThreshold = 32;
		/// <summary>
		/// Milliseconds, because Duration is a difference of Environment.TickCount values;
		/// IsTooLongPressed is true once Duration exceeds it.
		/// </summary>
		const int tooLongPressedThreshold = 2200;

		#region field
		private Point startPosition;
		private Point position, lastPos;
		/// <summary>
		/// downTick is set only by the StartPosition setter; currentTick and lastTick shift forward
		/// on every ActualizeDuration call.
		/// </summary>
		private int lastTick, currentTick, downTick;
		private bool motionDetected;
		internal Control ControlToPan;
		private bool allowDoubleClick;
		private bool doubleTap;
		private bool focusSet;
		private bool isTouched;
		internal bool IsLongPressed;
		private bool panMode;
		#endregion
		#region ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="TouchEventArgs"/> class.
		/// </summary>
		internal TouchEventArgs() { }

		/// <summary>
		/// Gets or sets a value indicating whether [double tap].
		/// </summary>
		/// <value><c>true</c> if [double tap]; otherwise, <c>false</c>.</value>
		public bool DoubleTap { get { return doubleTap; } internal set { doubleTap = value; } }
		#endregion

		/// <summary>
		/// The tick of the most recent Position update or ActualizeDuration call.
		/// </summary>
		internal int CurrentTick { get { return currentTick; } }

		/// <summary>
		/// Gets or sets a value indicating whether [focus set].
		/// </summary>
		/// <value><c>true</c> if [focus set]; otherwise, <c>false</c>.</value>
		public bool FocusSet { get { return focusSet; } set { focusSet = value; } }
		/// <summary>
		/// Gets or sets a value indicating whether this instance is touched.
		/// </summary>
		/// <value><c>true</c> if this instance is touched; otherwise, <c>false</c>.</value>
		public bool IsTouched { get { return isTouched; } internal set { isTouched = value; } }
		/// <summary>
		/// Gets the direction.
		/// </summary>
		/// <value>The direction.</value>
		public PanDirection Direction
		{
			get
			{
				PanDirection dir = PanDirection.None;
				// Only the dominant axis adds a flag, so the result holds at most one direction.
				// Dx -10 with Dy 4 gives Left. An equal absolute offset on both axes, including no
				// movement, leaves None.
				if (AbsX > AbsY)
				{
					int dx = Dx;
					if (dx < 0)
						dir |= PanDirection.Left;
					else if (dx > 0)
						dir |= PanDirection.Right;
				}
				if (AbsY > AbsX)
				{
					int dy = Dy;
					if (dy < 0)
						dir |= PanDirection.Up;
					else if (dy > 0)
						dir |= PanDirection.Down;

				}
				return dir;
			}
		}

		/// <summary>
		/// The position where the touch event had begun.
		/// </summary>
		public Point StartPosition
		{
			get { return startPosition; }
			internal set
			{
				// Resets the gesture state for a new touch. Both lastPos and position equal the
				// start, so Dx, Dy and Distance are 0 until Position is next set. currentTick is
				// not changed here, so Duration has a current value only after the first Position
				// update.
				PanMode = false;
				motionDetected = false;
				downTick = Environment.TickCount;
				startPosition = value;
				lastPos = value;
				position = value;
			}
		}

		/// <summary>
		/// Gets or sets the position.
		/// </summary>
		/// <value>The position.</value>
		public Point Position
		{
			get { return position; }
			internal set
			{
				// Ticks shift before positions so that lastTick and lastPos describe the same
				// previous sample, which the velocity and Distance values rely on.
				ActualizeDuration();

				lastPos = position;
				position = value;
			}
		}


		/// <summary>
		/// Gets or sets a value indicating whether [allow double click].
		/// </summary>
		/// <value><c>true</c> if [allow double click]; otherwise, <c>false</c>.</value>
		public bool AllowDoubleClick { get { return allowDoubleClick; } set { allowDoubleClick = value; } }

		/// <summary>
		/// Gets the last event duration.
		/// </summary>
		/// <value>The last event duration.</value>
		internal int LastEventDuration { get { return currentTick - lastTick; } }

		/// <summary>
		/// Gets the duration.
		/// </summary>
		/// <value>The duration.</value>
		internal int Duration { get { return currentTick - downTick; } }


		/// <summary>
		/// Returns whether the motion has already been detected.
		/// </summary>
		/// <value><c>true</c> if this instance is motion detected; otherwise, <c>false</c>.</value>
		internal bool HasMotionDetected { get { return motionDetected; } }
		/// <summary>
		/// Returns whether the distance between the start and end point exceeds a certain threshold to be considered a Motion.
		/// </summary>
		/// <value><c>true</c> if this instance is motion detected; otherwise, <c>false</c>.</value>
		internal bool IsMotionDetected
		{
			get
			{
				// Latches: once the threshold is passed the flag stays true until StartPosition
				// resets it, even if the finger moves back near the start.
				if (!motionDetected)
				{
					motionDetected = DetectMotion();
				}
				return motionDetected;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether [pan mode].
		/// </summary>
		/// <value><c>true</c> if [pan mode]; otherwise, <c>false</c>.</value>
		internal bool PanMode { get { return panMode; } set { panMode = value; } }

		/// <summary>
		/// Gets a value indicating whether this instance is too long pressed.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is too long pressed; otherwise, <c>false</c>.
		/// </value>
		internal bool IsTooLongPressed { get { return Duration > tooLongPressedThreshold; } }

		/// <summary>
		/// Detects the motion.
		/// </summary>
		/// <returns></returns>
		private bool DetectMotion()
		{
			int dx = position.X - startPosition.X;
			int dy = position.Y - startPosition.Y;
			double dist = Math.Sqrt(dx * dx + dy * dy);
			// dx 30 and dy 10 give sqrt(1000), about 31.6, which is not above 32, so no motion is
			// detected yet.
			return dist > motionThreshold;
		}
		/// <summary>
		/// Gets the dx.
		/// </summary>
		/// <value>The dx.</value>
		public int Dx { get { return position.X - startPosition.X; } }
		/// <summary>
		/// Gets the dy.
		/// </summary>
		/// <value>The dy.</value>
		public int Dy { get { return position.Y - startPosition.Y; } }
		/// <summary>
		/// Gets the abs X.
		/// </summary>
		/// <value>The abs X.</value>
		public int AbsX { get { return Math.Abs(Dx); } }
		/// <summary>
		/// Gets the abs Y.
		/// </summary>
		/// <value>The abs Y.</value>
		public int AbsY { get { return Math.Abs(Dy); } }
		/// <summary>
		/// Gets the horizontal velocity.
		/// </summary>
		/// <value>The horizontal velocity.</value>
		public float HorizontalVelocity { get { return (position.X - lastPos.X) / (float)(lastTick - currentTick); } }
		/// <summary>
		/// Gets the vertical velocity.
		/// </summary>
		/// <value>The vertical velocity.</value>
		public float VerticalVelocity { get { return (position.Y - lastPos.Y) / (float)(lastTick - currentTick); } }
		/// <summary>
		/// Gets the velocity.
		/// </summary>
		/// <value>The velocity.</value>
		public double Velocity
		{
			get
			{
				// The component velocities divide the last step by lastTick - currentTick, which
				// is negative as time advances. Moving 10 px right in 20 ms gives
				// HorizontalVelocity -0.5, and squaring here drops the sign, so Velocity is 0.5 px
				// per ms. The division is float, so equal ticks give an infinite or NaN value
				// rather than an exception.
				return Math.Sqrt(HorizontalVelocity * HorizontalVelocity + VerticalVelocity * VerticalVelocity);
			}
		}

		/// <summary>
		/// Gets Delta Distance.
		/// </summary>
		/// <value>The distance.</value>
		public double Distance
		{
			get
			{
				// Measures only the last step, from lastPos to position, unlike Dx and Dy, which
				// are measured from the start.
				int dx = position.X - lastPos.X;
				int dy = position.Y - lastPos.Y;
				return Math.Sqrt(dx * dx + dy * dy);
			}
		}

		/// <summary>
		/// Gets a value indicating whether [horizontal motion].
		/// </summary>
		/// <value><c>true</c> if [horizontal motion]; otherwise, <c>false</c>.</value>
		public bool HorizontalMotion
		{
			// True when X dominates and the X offset exceeds MinMotionDistance.
			get { return AbsX > AbsY && AbsX > MinMotionDistance; }
		}
		/// <summary>
		/// Gets a value indicating whether [vertical motion].
		/// </summary>
		/// <value><c>true</c> if [vertical motion]; otherwise, <c>false</c>.</value>
		public bool VerticalMotion
		{
			// Mirrors HorizontalMotion: Y must dominate and the Y offset must exceed
			// MinMotionDistance.
			get { return AbsX < AbsY && AbsY > MinMotionDistance; }
		}

		/// <summary>
		/// Actualizes the duration.
		/// </summary>
		internal void ActualizeDuration()
		{
			// Called by the Position setter, and can also be called alone to bring Duration up to
			// date without moving the position.
			lastTick = currentTick;
			currentTick = Environment.TickCount;
		}
		/// <summary>
		/// Gets the delta pos.
		/// </summary>
		/// <returns></returns>
		public Point GetDeltaPos()
		{
			return new Point(Dx, Dy);
		}
		/// <summary>
		/// Gets the absolute delta pos.
		/// </summary>
		/// <returns></returns>
		public Point GetAbsDeltaPos()
		{
			return new Point(AbsX, AbsY);
		}

		/// <summary>
		/// Gets the delta tick.
		/// </summary>
		/// <value>The delta tick.</value>
		internal int DeltaTick { get { return lastTick - currentTick; } }

		/// <summary>
		/// One shared instance; internal setters on it change state seen by every user of Empty.
		/// </summary>
		public static readonly TouchEventArgs Empty = new TouchEventArgs();
	}
}
