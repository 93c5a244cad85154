/*
 * Registered properties that transitions and visual states animate. An accessor reads and writes
 * the property through its delegates and keeps what it animates on the object itself, through
 * IPropertyObject.
 */
using Bridezo.Animations;

namespace Bridezo.UI
{
    public abstract class PropertyAccessor
    {
        public static PropertyAccessor<C, T> Register<C, T>( string name, ValueGetterDelegate<C, T> getter, ValueSetterDelegate<C, T> setter ) where C : IPropertyObject
        {
            return new PropertyAccessor<C, T>( getter, setter );
        }

        /// <summary>
        /// Whether the object has the property.
        /// </summary>
        internal abstract bool Accepts( IPropertyObject obj );

        internal abstract object GetValue( IPropertyObject obj );
        internal abstract void SetValue( IPropertyObject obj, object value );

        /// <summary>
        /// Animates the property of the object as the transition says, from the transition's From,
        /// or else from where it is now.
        /// </summary>
        public void BeginAnimation( IPropertyObject obj, Transition transition )
        {
            object from = transition.GetFrom();
            Animate( obj, transition, from ?? GetValue( obj ), transition.GetTo(), transition.Duration, transition.Delay, transition.EasingFunction, transition.Tracking );
        }

        /// <summary>
        /// Animates the property back to the value it had before it was first animated; a property
        /// that the transition keeps stays as it is, also when code has set it since.
        /// </summary>
        internal void Revert( IPropertyObject obj, Transition transition, int duration )
        {
            PropertyTracking tracking = obj.GetPropertyTracking( this );
            if ( transition.Tracking != TrackMode.Reversible )
                StopAnimation( obj );
            else if ( tracking != null )
                Animate( obj, transition, GetValue( obj ), tracking.BaseValue, duration, 0, null, TrackMode.Keep );
        }

        private void Animate( IPropertyObject obj, Transition transition, object from, object to, int duration, int delay, EasingFunctionBase ease, TrackMode mode )
        {
            if ( obj.IsDisposed )
                return;
            PropertyTracking tracking = obj.GetPropertyTracking( this );
            if ( tracking == null )
            {
                tracking = new PropertyTracking() { BaseValue = GetValue( obj ) };
                obj.SetPropertyTracking( this, tracking );
            }
            else if ( tracking.Timeline != null )
            {
                tracking.Timeline.Stop();
            }
            tracking.Target = to;
            Timeline timeline = null;
            timeline = new Timeline( duration, delay, ease,
                delegate( float t ) { SetValue( obj, transition.Interpolate( from, to, t ) ); },
                delegate
                {
                    if ( tracking.Timeline == timeline )
                        tracking.Timeline = null;
                    if ( mode != TrackMode.Reversible )
                        tracking.BaseValue = to;
                } );
            tracking.Timeline = timeline;
            timeline.Start();
        }

        public void StopAnimation( IPropertyObject obj )
        {
            PropertyTracking tracking = obj.GetPropertyTracking( this );
            if ( tracking != null && tracking.Timeline != null )
            {
                tracking.Timeline.Stop();
                tracking.Timeline = null;
            }
        }

        public bool IsAnimated( IPropertyObject obj )
        {
            PropertyTracking tracking = obj.GetPropertyTracking( this );
            return tracking != null && tracking.Timeline != null;
        }
    }

    public class PropertyAccessor<C, T> : PropertyAccessor where C : IPropertyObject
    {
        private readonly ValueGetterDelegate<C, T> getter;
        private readonly ValueSetterDelegate<C, T> setter;

        internal PropertyAccessor( ValueGetterDelegate<C, T> getter, ValueSetterDelegate<C, T> setter )
        {
            this.getter = getter;
            this.setter = setter;
        }

        internal override bool Accepts( IPropertyObject obj )
        {
            return obj is C;
        }

        internal override object GetValue( IPropertyObject obj )
        {
            return getter( (C)obj );
        }

        internal override void SetValue( IPropertyObject obj, object value )
        {
            setter( (C)obj, (T)value );
        }

        /// <summary>
        /// Animates the property of the target as the transition says.
        /// </summary>
        public void Animate( C target, Transition transition )
        {
            BeginAnimation( target, transition );
        }

        /// <summary>
        /// The value the property has once its animation ends, or its value now.
        /// </summary>
        public T GetUnanimatedValue( C obj )
        {
            PropertyTracking tracking = obj.GetPropertyTracking( this );
            if ( tracking != null && tracking.Timeline != null )
                return (T)tracking.Target;
            return getter( obj );
        }
    }
}
