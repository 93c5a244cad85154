/*
 * The base of the easing curves. A curve is written once for easing in (EaseValue); Ease mirrors
 * it for EaseOut and joins both halves for EaseInOut.
 */
namespace Bridezo.Animations
{
    public enum EasingMode
    {
        EaseIn,
        EaseOut,
        EaseInOut
    }

    public abstract class EasingFunctionBase
    {
        private EasingMode mode = EasingMode.EaseIn;

        public EasingMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        /// <summary>
        /// Maps a normalized time from 0 to 1 onto the eased progress.
        /// </summary>
        public float Ease( float normalizedTime )
        {
            switch ( mode )
            {
                // EaseOut runs the in-curve backwards and flips it. With the power curve, t = 0.25
                // gives 1 - 0.75² = 0.4375 instead of 0.0625.
                case EasingMode.EaseOut:
                    return 1f - EaseValue( 1f - normalizedTime );

                // Each half runs the in-curve at double speed and half height. The halves meet at
                // 0.5 because EaseValue(1) is 1 for the curves here; with power 2, t = 0.75 gives
                // 1 - 0.5²/2 = 0.875.
                case EasingMode.EaseInOut:
                    if ( normalizedTime < 0.5f )
                        return EaseValue( normalizedTime * 2f ) / 2f;
                    return 1f - EaseValue( 2f - normalizedTime * 2f ) / 2f;

                // EaseIn lands here and uses the curve as written.
                default:
                    return EaseValue( normalizedTime );
            }
        }

        /// <summary>
        /// Each curve here gives 0 at t = 0 and 1 at t = 1; the mirrored modes rely on that to
        /// start and end in place.
        /// </summary>
        protected abstract float EaseValue( float normalizedTime );
    }

    public class SineEase : EasingFunctionBase
    {
        public static readonly SineEase InOut = new SineEase() { Mode = EasingMode.EaseInOut };

        protected override float EaseValue( float t )
        {
            // A quarter cosine wave: flat at the start, steepest at t = 1.
            return 1f - (float)System.Math.Cos( t * System.Math.PI / 2 );
        }
    }

    public class PowerEase : EasingFunctionBase
    {
        public static readonly PowerEase Out = new PowerEase() { Mode = EasingMode.EaseOut };
        public static readonly PowerEase In = new PowerEase() { Mode = EasingMode.EaseIn };
        public static readonly PowerEase InOut = new PowerEase() { Mode = EasingMode.EaseInOut };
        /// <summary>
        /// The same instance as Out, because the default power of 2 is quadratic.
        /// </summary>
        public static readonly PowerEase QuadraticOut = Out;
        public static readonly PowerEase CubicIn = new PowerEase() { Mode = EasingMode.EaseIn, Power = 3f };

        /// <summary>
        /// The exponent EaseValue raises t to; it is 2 unless set, as CubicIn sets 3.
        /// </summary>
        private float power = 2f;

        public float Power
        {
            get { return power; }
            set { power = value; }
        }

        protected override float EaseValue( float t )
        {
            return (float)System.Math.Pow( t, power );
        }
    }

    public class BackEase : EasingFunctionBase
    {
        public static readonly BackEase Out = new BackEase() { Mode = EasingMode.EaseOut };

        protected override float EaseValue( float t )
        {
            // The sine term pulls the curve below 0 before it rises. At t = 0.5 it gives 0.125 -
            // 0.5 = -0.375, so EaseOut overshoots to 1.375 at mid-time.
            return t * t * t - t * (float)System.Math.Sin( t * System.Math.PI );
        }
    }

    public class ExponentialEase : EasingFunctionBase
    {
        public static readonly ExponentialEase In = new ExponentialEase();
        public static readonly ExponentialEase Out = new ExponentialEase() { Mode = EasingMode.EaseOut };

        private const double exponent = 2;

        protected override float EaseValue( float t )
        {
            // Scaled so that t = 1 gives exactly 1. At t = 0.5 this is (e - 1)/(e² - 1) ≈ 0.27.
            return (float)( ( System.Math.Exp( exponent * t ) - 1 ) / ( System.Math.Exp( exponent ) - 1 ) );
        }
    }

    public class LinearEase : EasingFunctionBase
    {
        public static readonly LinearEase Instance = new LinearEase();

        protected override float EaseValue( float t )
        {
            return t;
        }
    }

    /// <summary>
    /// One segment of a KeyFrameEase: its share of the time and the curve it runs.
    /// </summary>
    public class KeyFrame
    {
        public float Portions { get; set; }
        public EasingFunctionBase Ease { get; set; }
    }
}
