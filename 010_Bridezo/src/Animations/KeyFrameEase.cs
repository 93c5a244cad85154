/*
 * Divides normalized time into back-to-back segments, each sized by its frame's Portions over the
 * sum of all Portions, and eases within the segment that contains the time using that frame's own
 * ease.
 */
using System.Collections.Generic;

namespace Bridezo.Animations
{
	public class KeyFrameEase : EasingFunctionBase
	{
		private List<KeyFrame> frames = new List<KeyFrame>();
		public List<KeyFrame> Frames
		{
			get { return frames; }
		}

		public KeyFrameEase( params KeyFrame[] segments )
		{
			this.Frames.AddRange( segments );
		}

		private float maxParts = float.NaN;

		#region Overrides

		protected override float EaseValue( float normalizedTime )
		{
			if( float.IsNaN( maxParts ) )
				maxParts = GetMaxParts();

			// With Portions 1 and 3, portion is 0.25; time 0.5 lands in [0.25, 1] and its local
			// time is (0.5 - 0.25) / 0.75 = 1/3.
			float portion = 1f / maxParts;

			float curr = 0;
			float next;

			foreach( KeyFrame segment in frames )
			{
				next = curr + segment.Portions * portion;
				if( curr <= normalizedTime && next >= normalizedTime )
				{
					float time = ( normalizedTime - curr ) / ( next - curr );
					return segment.Ease.Ease( time );
				}

				curr = next;
			}
			return 1;
		}

		private float GetMaxParts()
		{
			float total = 0;
			foreach( KeyFrame segment in frames )
				total += segment.Portions;

			return total;
		}

		#endregion
	}
}
