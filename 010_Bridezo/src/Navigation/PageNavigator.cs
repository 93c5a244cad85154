using System;
using System.Collections.Generic;
using Bridezo.Controls;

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
            page.Showing();
            page.Screen.Show( page );
            page.Shown();
        }

        public void NavigateTo( Page from, Page to, PageTransitionMode mode )
        {
            if ( from.Screen.View != from || to == null )
                return;
            from.Hiding();
            Entry entry = new Entry() { Page = from, ViewState = from.OnSaveViewState() };
            bool remove = ( mode & PageTransitionMode.RemoveFromStack ) != 0;
            if ( !remove )
                stack.Add( entry );
            Show( to );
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
            Show( page );
            from.Dispose();
            return true;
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
