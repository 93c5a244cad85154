/*
 * A window that an application shows as one of its screens. A page navigates to the next one and
 * back through the PageNavigator, which keeps the back stack and the view states of the pages in
 * it; BackCommand, raised by a button on the page or the Escape key, goes back.
 */
using System;
using Bridezo.Navigation;
using Bridezo.UI;
using Bridezo.Windows;

namespace Bridezo.Controls
{
    public class Page : Window
    {
        public static readonly Command BackCommand = new Command();

        private bool keepAlive;
        private bool isPageInitialized;

        public string Title { get; set; }
        public PageTransitionMode BackTransition { get; set; }
        /// <summary>
        /// The Shown and Hidden states that take the page onto the screen and off it again.
        /// </summary>
        public VisualStateManager TransitionManager { get; set; }

        /// <summary>
        /// Whether the page stays as it is while it is in the back stack; by default it is disposed
        /// and made again from its view state when the user comes back to it.
        /// </summary>
        public bool KeepAlive
        {
            get { return keepAlive; }
            set { keepAlive = value; }
        }

        public PageNavigator PageNavigator
        {
            get { return PageNavigator.Current; }
        }

        /// <summary>
        /// Chooses the page's own show and hide animations; the navigator plays none of them, and
        /// the page changes at once.
        /// </summary>
        public void SetTransition( int duration )
        {
        }

        public void SetTransition( int duration, TransitionMask show, TransitionMask hide )
        {
        }

        public void SetTransition( int showDuration, TransitionMask show, int hideDuration, TransitionMask hide )
        {
        }

        #region Navigation

        public void Show()
        {
            PageNavigator.Show( this );
        }

        /// <summary>
        /// Takes the page off the screen, back to the page before it when there is one.
        /// </summary>
        public void Hide()
        {
            if ( !PageNavigator.GoBack( this ) )
                Hiding();
        }

        /// <summary>
        /// Shows the page with its own transition, and keeps this one in the back stack.
        /// </summary>
        public void NavigateTo( Page page )
        {
            NavigateTo( page, PageTransitionMode.None );
        }

        public void NavigateTo( Page page, PageTransitionMode mode )
        {
            PageNavigator.NavigateTo( this, page, mode );
        }

        public void NavigateTo( Page page, PageTransition transition )
        {
            PageNavigator.NavigateTo( this, page, transition );
        }

        public void GoBack()
        {
            PageNavigator.GoBack( this );
        }

        public void RemoveFromStack()
        {
            PageNavigator.RemoveFromStack( this );
        }

        internal void Showing()
        {
            if ( !isPageInitialized )
            {
                isPageInitialized = true;
                OnInitialized();
            }
            OnShowing();
        }

        internal void Shown()
        {
            OnShown();
        }

        internal void Hiding()
        {
            OnHiding();
        }

        internal void Back( HandledEventArgs e )
        {
            OnBack( e );
        }

        protected virtual void OnInitialized()
        {
        }

        protected virtual void OnShowing()
        {
        }

        protected virtual void OnShown()
        {
        }

        protected virtual void OnHiding()
        {
        }

        protected virtual void OnBack( HandledEventArgs e )
        {
        }

        protected virtual void OnHome( HandledEventArgs e )
        {
        }

        /// <summary>
        /// What the page needs to be made again as it is when the user comes back to it.
        /// </summary>
        public virtual object OnSaveViewState()
        {
            return null;
        }

        public virtual void OnLoadViewState( object viewState )
        {
        }

        /// <summary>
        /// Called on the page on the screen when the application ends.
        /// </summary>
        public virtual void OnExitApplication()
        {
        }

        #endregion

        /// <summary>
        /// Runs the action with the next frame.
        /// </summary>
        public void Schedule( Action action )
        {
            Screen.Schedule( action );
        }

        protected void DisposeObject( IDisposable obj )
        {
            if ( obj != null )
                obj.Dispose();
        }

        /// <summary>
        /// Lays out by their margins also the controls that the page only shows.
        /// </summary>
        protected override void OnLayout()
        {
            base.OnLayout();
            foreach ( Control child in VisibleControls )
            {
                if ( !Controls.Contains( child ) && child != Toolbar )
                    child.Bounds = child.Margin.Layout( child.Bounds, ClientBounds.Size );
            }
        }

        protected override void OnCommand( CommandEventArgs e )
        {
            base.OnCommand( e );
            if ( e.Command == BackCommand && !e.Handled )
            {
                e.Handled = true;
                GoBack();
            }
        }

        protected internal override void OnKeyDown( System.Windows.Forms.KeyEventArgs e )
        {
            if ( e.KeyCode == System.Windows.Forms.Keys.Escape )
            {
                e.Handled = true;
                RaiseCommand( BackCommand );
            }
        }
    }
}
