/*
 * Animations run on one clock that the screen advances once a frame, on the thread that draws.
 * A timeline waits out its delay, then reports its eased progress every frame until its duration
 * has passed, and ends with the progress at exactly 1.
 */
using System;
using System.Collections.Generic;

namespace Bridezo.Animations
{
    internal delegate void ProgressHandler( float progress );

    internal class Timeline
    {
        private readonly int duration;
        private readonly int delay;
        private readonly EasingFunctionBase ease;
        private readonly ProgressHandler progress;
        private readonly Action completed;
        private int startTick;

        public Timeline( int duration, int delay, EasingFunctionBase ease, ProgressHandler progress, Action completed )
        {
            this.duration = duration;
            this.delay = delay;
            this.ease = ease;
            this.progress = progress;
            this.completed = completed;
        }

        public void Start()
        {
            startTick = Environment.TickCount;
            Animator.Start( this );
        }

        public void Stop()
        {
            Animator.Stop( this );
        }

        /// <summary>
        /// Returns false once the timeline has ended.
        /// </summary>
        internal bool Advance( int tick )
        {
            int elapsed = tick - startTick - delay;
            if ( elapsed < 0 )
                return true;
            float t = duration > 0 ? Math.Min( 1f, elapsed / (float)duration ) : 1f;
            if ( t >= 1f )
            {
                progress( 1f );
                if ( completed != null )
                    completed();
                return false;
            }
            progress( ease != null ? ease.Ease( t ) : t );
            return true;
        }
    }

    internal static class Animator
    {
        private static readonly List<Timeline> running = new List<Timeline>();

        public static bool IsAnimating
        {
            get { return running.Count > 0; }
        }

        public static void Start( Timeline timeline )
        {
            if ( !running.Contains( timeline ) )
                running.Add( timeline );
        }

        public static void Stop( Timeline timeline )
        {
            running.Remove( timeline );
        }

        /// <summary>
        /// Advances every running timeline; one started meanwhile begins with the next tick.
        /// </summary>
        public static void Tick( int tick )
        {
            foreach ( Timeline timeline in running.ToArray() )
            {
                if ( running.Contains( timeline ) && !timeline.Advance( tick ) )
                    running.Remove( timeline );
            }
        }
    }

    public class AnimEventArgs<T> : EventArgs
    {
        public AnimEventArgs( T value )
        {
            Value = value;
        }

        public AnimEventArgs( T value, bool isCompleted )
        {
            Value = value;
            IsCompleted = isCompleted;
        }

        public T Value { get; private set; }

        /// <summary>
        /// Set on the last Progress, which comes with the end value.
        /// </summary>
        public bool IsCompleted { get; private set; }
    }

    /// <summary>
    /// Counts from one integer to another over a duration, after a delay, and reports each value;
    /// the end value comes last, once more, as the completed Progress.
    /// </summary>
    public class IntAnimation
    {
        private readonly int from;
        private readonly int to;
        private readonly Timeline timeline;

        public event EventHandler<AnimEventArgs<int>> Progress;
        public event EventHandler<AnimEventArgs<int>> Completed;

        public IntAnimation( int duration, int from, int to, int delay )
        {
            this.from = from;
            this.to = to;
            timeline = new Timeline( duration, delay, null, OnProgress, OnCompleted );
        }

        public EasingFunctionBase EasingFunction { get; set; }

        private void OnProgress( float t )
        {
            if ( EasingFunction != null && t < 1f )
                t = EasingFunction.Ease( t );
            if ( Progress != null )
                Progress( this, new AnimEventArgs<int>( from + (int)Math.Round( ( to - from ) * t ) ) );
        }

        private void OnCompleted()
        {
            if ( Progress != null )
                Progress( this, new AnimEventArgs<int>( to, true ) );
            if ( Completed != null )
                Completed( this, new AnimEventArgs<int>( to ) );
        }

        /// <summary>
        /// Starts the animation; it runs with the frames that follow.
        /// </summary>
        public void InvokeAsync()
        {
            timeline.Start();
        }

        /// <summary>
        /// Stops the animation where it is, without raising Completed.
        /// </summary>
        public void Abort()
        {
            timeline.Stop();
        }
    }
}
