/*
 * Transitions: how one property is animated, over how long, after what delay and with what
 * easing. A missing From starts the animation at the property's value of the moment.
 */
using System.Drawing;
using Bridezo.Animations;

namespace Bridezo.UI
{
    /// <summary>
    /// Subclasses box their From and To values through GetFrom and GetTo. PropertyAccessor starts
    /// at the property's current value when GetFrom gives null. Each timeline step then sets the
    /// property to the result of Interpolate on those boxed values.
    /// </summary>
    public abstract class Transition
    {
        public PropertyAccessor Property { get; set; }
        public int Duration { get; set; }
        public int Delay { get; set; }
        public EasingFunctionBase EasingFunction { get; set; }
        /// <summary>
        /// With Reversible, a later state that does not animate the property takes it back to its
        /// base value. With any other mode, the value an animation reaches becomes the new base.
        /// </summary>
        public TrackMode Tracking { get; set; }

        protected internal abstract object GetFrom();
        protected internal abstract object GetTo();
        protected internal abstract object Interpolate( object from, object to, float progress );

        /// <summary>
        /// Straight-line mix: 10 to 20 at 0.25 gives 12.5, and progress outside 0..1 goes past the
        /// ends.
        /// </summary>
        protected static float Lerp( float from, float to, float progress )
        {
            return from + ( to - from ) * progress;
        }
    }

    public class FloatTransition : Transition
    {
        public FloatTransition()
        {
        }

        /// <summary>
        /// Passes null as the easing function.
        /// </summary>
        public FloatTransition( PropertyAccessor property, int duration, float? from, float to )
            : this( property, duration, from, to, null )
        {
        }

        public FloatTransition( PropertyAccessor property, int duration, float? from, float to, EasingFunctionBase ease )
        {
            Property = property;
            Duration = duration;
            From = from;
            To = to;
            EasingFunction = ease;
        }

        /// <summary>
        /// Null starts the animation at the property's value when it begins.
        /// </summary>
        public float? From { get; set; }
        public float To { get; set; }

        protected internal override object GetFrom() { return From; }
        protected internal override object GetTo() { return To; }

        protected internal override object Interpolate( object from, object to, float progress )
        {
            // Unboxes both values as float, the type a float property's getter returns boxed.
            return Lerp( (float)from, (float)to, progress );
        }
    }

    public class IntTransition : Transition
    {
        public IntTransition()
        {
        }

        public IntTransition( PropertyAccessor property, int duration, int? from, int to )
            : this( property, duration, from, to, null )
        {
        }

        public IntTransition( PropertyAccessor property, int duration, int? from, int to, EasingFunctionBase ease )
        {
            Property = property;
            Duration = duration;
            From = from;
            To = to;
            EasingFunction = ease;
        }

        public int? From { get; set; }
        public int To { get; set; }

        protected internal override object GetFrom() { return From; }
        protected internal override object GetTo() { return To; }

        protected internal override object Interpolate( object from, object to, float progress )
        {
            // Math.Round rounds halves to even by default, so 0 to 5 at 0.5 gives 2.5, which
            // rounds to 2.
            return (int)System.Math.Round( Lerp( (int)from, (int)to, progress ) );
        }
    }

    /// <summary>
    /// Animates a scale, the control's own unless given another property.
    /// </summary>
    public class ScaleTransition : Transition
    {
        public ScaleTransition()
        {
            // The other constructors chain here, so they target the control's scale unless
            // Property is set afterwards.
            Property = Bridezo.Controls.Control.ScaleProperty;
        }

        public ScaleTransition( int duration, ScaleTransform from, ScaleTransform to )
            : this()
        {
            Duration = duration;
            From = from;
            To = to;
        }

        public ScaleTransition( int duration, ScaleTransform from, ScaleTransform to, EasingFunctionBase ease )
            : this( duration, from, to )
        {
            EasingFunction = ease;
        }

        public ScaleTransform From { get; set; }
        public ScaleTransform To { get; set; }

        protected internal override object GetFrom() { return From; }
        protected internal override object GetTo() { return To; }

        protected internal override object Interpolate( object from, object to, float progress )
        {
            ScaleTransform a = (ScaleTransform)from;
            ScaleTransform b = (ScaleTransform)to;
            // A new scale on each step: 1,1 to 2,0.5 at 0.5 gives 1.5,0.75.
            return new ScaleTransform( Lerp( a.ScaleX, b.ScaleX, progress ), Lerp( a.ScaleY, b.ScaleY, progress ) );
        }
    }

    /// <summary>
    /// Animates a color, the control's own unless given another property.
    /// </summary>
    public class ColorTransition : Transition
    {
        public ColorTransition()
        {
            // The constructor below chains here, so the target is the control's color unless
            // Property is set later.
            Property = Bridezo.Controls.Control.ColorProperty;
        }

        public ColorTransition( int duration, Color? from, Color to )
            : this()
        {
            Duration = duration;
            From = from;
            To = to;
        }

        public Color? From { get; set; }
        public Color To { get; set; }

        protected internal override object GetFrom() { return From; }
        protected internal override object GetTo() { return To; }

        protected internal override object Interpolate( object from, object to, float progress )
        {
            // At the end, returns To itself instead of a truncated mix.
            if ( progress >= 1f )
                return to;
            Color a = (Color)from;
            Color b = (Color)to;
            // Each channel is truncated: A from 0 to 255 at 0.5 gives 127.
            return Color.FromArgb( (int)Lerp( a.A, b.A, progress ), (int)Lerp( a.R, b.R, progress ),
                (int)Lerp( a.G, b.G, progress ), (int)Lerp( a.B, b.B, progress ) );
        }
    }

    public class PointTransition : Transition
    {
        public PointTransition( PropertyAccessor property, int duration, Point? from, Point to, EasingFunctionBase ease )
        {
            Property = property;
            Duration = duration;
            From = from;
            To = to;
            EasingFunction = ease;
        }

        public Point? From { get; set; }
        public Point To { get; set; }

        protected internal override object GetFrom() { return From; }
        protected internal override object GetTo() { return To; }

        protected internal override object Interpolate( object from, object to, float progress )
        {
            Point a = (Point)from;
            Point b = (Point)to;
            // Truncates toward zero, so 0 to -9 at 0.5 gives -4.
            return new Point( (int)Lerp( a.X, b.X, progress ), (int)Lerp( a.Y, b.Y, progress ) );
        }
    }

    /// <summary>
    /// Keeps a flag at its value until the transition ends, then sets it to To.
    /// </summary>
    public class BoolTransition : Transition
    {
        public bool To { get; set; }

        /// <summary>
        /// Null makes the animation start at the flag's current value.
        /// </summary>
        protected internal override object GetFrom() { return null; }
        protected internal override object GetTo() { return To; }

        protected internal override object Interpolate( object from, object to, float progress )
        {
            // Holds the starting value at every progress below 1.
            return progress >= 1f ? to : from;
        }
    }
}
