/*
 * An easing curve that swings about its end before it settles, Oscillations times, its swings
 * growing the more the higher Springiness is.
 */
namespace Bridezo.Animations
{
    public class ElasticEase : EasingFunctionBase
    {
        private int oscillations = 3;
        private double springiness = 3.0;

        public int Oscillations
        {
            get { return oscillations; }
            set { oscillations = value; }
        }

        public double Springiness
        {
            get { return springiness; }
            set { springiness = value; }
        }

        protected override float EaseValue( float t )
        {
            double grow = springiness == 0 ? t : ( System.Math.Exp( springiness * t ) - 1 ) / ( System.Math.Exp( springiness ) - 1 );
            return (float)( grow * System.Math.Sin( ( 2 * System.Math.PI * oscillations + System.Math.PI / 2 ) * t ) );
        }
    }
}
