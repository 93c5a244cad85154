/*
 * A circular easing curve, shared through three static instances, one per EasingMode.
 */
using System;

namespace Bridezo.Animations
{
    public class CircleEase : EasingFunctionBase
    {
        protected override float EaseValue(float t)
        {
            // At t 0 the value is 0 and at t 1 it is 1; t 0.25 gives 1 - sqrt(0.9375), about 0.032.
            return 1f - (float)Math.Sqrt(1.0 - t * t);
        }

        public static readonly CircleEase In = new CircleEase() { Mode = EasingMode.EaseIn };
        public static readonly CircleEase Out = new CircleEase() { Mode = EasingMode.EaseOut };
        public static readonly CircleEase InOut = new CircleEase() { Mode = EasingMode.EaseInOut };


    }
}
