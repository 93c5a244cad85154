/*
 * Visual states. A manager holds groups, a group holds the states a control can be in at one
 * time, and a state holds the transitions that take the control into it. Entering a state starts
 * its transitions; a property that the state left behind animated reversibly, and the new one
 * does not, goes back to its value from before, over the new state's duration; one it kept stays.
 */
using System.Collections.Generic;
using Bridezo.Controls;

namespace Bridezo.UI
{
    public class VisualState
    {
        public VisualState()
            : this( "", 0 )
        {
        }

        public VisualState( string name, params Transition[] transitions )
            : this( name, 0, transitions )
        {
        }

        public VisualState( string name, int duration, params Transition[] transitions )
        {
            Name = name;
            Duration = duration;
            Transitions = transitions;
        }

        public string Name { get; private set; }
        public int Duration { get; set; }
        public Transition[] Transitions { get; private set; }

        private bool Animates( PropertyAccessor property )
        {
            foreach ( Transition transition in Transitions )
            {
                if ( transition.Property == property )
                    return true;
            }
            return false;
        }

        internal void Enter( Control control, VisualState previous )
        {
            // A transition of a property that the control does not have is left out.
            foreach ( Transition transition in Transitions )
            {
                if ( transition.Property.Accepts( control ) )
                    transition.Property.BeginAnimation( control, transition );
            }

            if ( previous != null )
            {
                foreach ( Transition transition in previous.Transitions )
                {
                    if ( !Animates( transition.Property ) && transition.Property.Accepts( control ) )
                        transition.Property.Revert( control, transition, Duration );
                }
            }
        }
    }

    public class VisualStateGroup
    {
        public VisualStateGroup( params VisualState[] states )
        {
            States = states;
        }

        public VisualState[] States { get; private set; }

        internal VisualState Find( string name )
        {
            foreach ( VisualState state in States )
            {
                if ( state.Name == name )
                    return state;
            }
            return null;
        }
    }

    public class VisualStateManager
    {
        private static readonly Dictionary<System.Type, VisualStateManager> classManagers = new Dictionary<System.Type, VisualStateManager>();

        /// <summary>
        /// A manager with no states.
        /// </summary>
        public VisualStateManager()
            : this( new VisualStateGroup[ 0 ] )
        {
        }

        public VisualStateManager( params VisualStateGroup[] groups )
        {
            Groups = groups;
        }

        /// <summary>
        /// A manager with one group of the states.
        /// </summary>
        public VisualStateManager( params VisualState[] states )
            : this( new VisualStateGroup( states ) )
        {
        }

        /// <summary>
        /// Gives the controls of the class, and of the classes derived from it that have none of
        /// their own, the manager when they have none set.
        /// </summary>
        public static void RegisterClassManager( System.Type type, VisualStateManager manager )
        {
            classManagers[ type ] = manager;
        }

        internal static VisualStateManager GetClassManager( System.Type type )
        {
            VisualStateManager manager;
            for ( ; type != null; type = type.BaseType )
            {
                if ( classManagers.TryGetValue( type, out manager ) )
                    return manager;
            }
            return null;
        }

        public VisualStateGroup[] Groups { get; private set; }

        /// <summary>
        /// Takes the control into the named state, its transitions animated, or else at once at
        /// their ends; returns false when no group has the state.
        /// </summary>
        public bool GoTo( Control control, string name, bool animate )
        {
            if ( !GoToState( control, name ) )
                return false;
            foreach ( VisualStateGroup group in Groups )
            {
                VisualState state = group.Find( name );
                for ( int i = 0; !animate && state != null && i < state.Transitions.Length; i++ )
                {
                    state.Transitions[ i ].Property.StopAnimation( control );
                    state.Transitions[ i ].Property.SetValue( control, state.Transitions[ i ].GetTo() );
                }
            }
            return true;
        }

        /// <summary>
        /// Takes the control into the named state of the group that has it; returns false when no
        /// group has it.
        /// </summary>
        public bool GoToState( Control control, string name )
        {
            foreach ( VisualStateGroup group in Groups )
            {
                VisualState state = group.Find( name );
                if ( state != null )
                {
                    VisualState previous;
                    control.VisualStates.TryGetValue( group, out previous );
                    if ( previous != state )
                    {
                        control.VisualStates[ group ] = state;
                        state.Enter( control, previous );
                    }
                    return true;
                }
            }
            return false;
        }
    }
}
