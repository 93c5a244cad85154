using System;
using System.Collections.Generic;
using Bridezo.Animations;
using Bridezo.Controls;
using Bridezo.UI;

namespace Bridezo.Navigation
{
    /// <summary>
    /// Goes from page to page on the screen and keeps the back stack. A page left behind keeps
    /// its view state; one that is not kept alive is disposed, and made again through its
    /// parameterless constructor and its view state when the user comes back to it. Only the page
    /// on the screen navigates.
    /// </summary>
    public class PageNavigator
    {
        private static readonly PageNavigator current = new PageNavigator();
        private readonly List<Entry> stack = new List<Entry>();

        private class Entry
        {
            public Page Page;
            public object ViewState;
            public PageTransition Transition;
            public bool Disposed;
        }

        public static PageNavigator Current
        {
            get { return current; }
        }

        public int Count
        {
            get { return stack.Count; }
        }

        /// <summary>
        /// Shows the page on the screen.
        /// </summary>
        public void Show( Page page )
        {
            Show( page, null );
        }

        /// <summary>
        /// Shows the page, and takes it into the state: its transition manager's Shown state
        /// unless given one.
        /// </summary>
        private void Show( Page page, VisualState state )
        {
            page.Showing();
            page.Screen.Show( page );
            if ( state != null )
                state.Enter( page, null );
            else if ( page.TransitionManager != null )
                page.TransitionManager.GoToState( page, VState.Shown );
            page.Shown();
        }

        public void NavigateTo( Page from, Page to, PageTransitionMode mode )
        {
            NavigateTo( from, to, mode, null );
        }

        /// <summary>
        /// Goes to the page with the transition's forward mode and its ShowTarget state; going
        /// back, the page before comes back in the transition's ShowCurrent state.
        /// </summary>
        public void NavigateTo( Page from, Page to, PageTransition transition )
        {
            NavigateTo( from, to, transition.ForwardMode, transition );
        }

        private void NavigateTo( Page from, Page to, PageTransitionMode mode, PageTransition transition )
        {
            if ( from.Screen.View != from || to == null )
                return;
            from.Hiding();
            Entry entry = new Entry() { Page = from, ViewState = from.OnSaveViewState(), Transition = transition };
            bool remove = ( mode & PageTransitionMode.RemoveFromStack ) != 0;
            if ( !remove )
                stack.Add( entry );
            Show( to, transition != null ? transition.ShowTarget : null );
            if ( remove || !from.KeepAlive )
            {
                entry.Disposed = true;
                from.Dispose();
            }
        }

        /// <summary>
        /// Goes back from the page to the one before it, unless the page handles its OnBack;
        /// false when there is none.
        /// </summary>
        public bool GoBack( Page from )
        {
            if ( from.Screen.View != from || stack.Count == 0 )
                return false;
            HandledEventArgs e = new HandledEventArgs();
            from.Back( e );
            if ( e.Handled )
                return true;
            Entry entry = stack[ stack.Count - 1 ];
            stack.RemoveAt( stack.Count - 1 );
            Page page = entry.Page;
            if ( entry.Disposed )
            {
                page = (Page)Activator.CreateInstance( page.GetType(), true );
                page.OnLoadViewState( entry.ViewState );
            }
            from.Hiding();
            Show( page, entry.Transition != null ? entry.Transition.ShowCurrent : null );
            Leave( from );
            return true;
        }

        /// <summary>
        /// Takes the page that was on the screen off it, over the one now shown, through its
        /// Hidden state, and disposes it once that has run.
        /// </summary>
        private void Leave( Page page )
        {
            int duration = 0;
            VisualStateManager manager = page.TransitionManager;
            if ( manager != null && manager.GoToState( page, VState.Hidden ) )
            {
                foreach ( VisualStateGroup group in manager.Groups )
                {
                    VisualState state = group.Find( VState.Hidden );
                    for ( int i = 0; state != null && i < state.Transitions.Length; i++ )
                        duration = Math.Max( duration, state.Transitions[ i ].Delay + state.Transitions[ i ].Duration );
                }
            }
            if ( duration == 0 )
            {
                page.Dispose();
                return;
            }
            page.Screen.Attach( page );
            new Timeline( duration, 0, null, delegate { }, delegate
            {
                page.Screen.Detach( page );
                page.Dispose();
            } ).Start();
        }

        /// <summary>
        /// Takes the page out of the back stack, so that going back passes it by.
        /// </summary>
        public void RemoveFromStack( Page page )
        {
            int index = stack.FindIndex( e => e.Page == page );
            if ( index >= 0 )
            {
                if ( !stack[ index ].Disposed )
                    page.Dispose();
                stack.RemoveAt( index );
            }
        }
    }
}
