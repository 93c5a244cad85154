/*
 * Base page for the demo screens: it slides in from above, goes back downward, and gets a toolbar
 * with a home-image button that returns to the previous page.
 */
using Bridezo.Controls;
using Bridezo.Navigation;
using Bridezo.UI;

namespace Testing
{
    public abstract class DemoWindowBase : Page
    {
        protected Toolbar toolbar { get; private set; }

        public DemoWindowBase()
        {
            BackTransition = PageTransitionMode.Down;
            SetTransition(300, TransitionMask.Up, TransitionMask.Up);
            
            var tb = new Toolbar();
            Toolbar = tb;
            // Subclasses reach the same toolbar through this property.
            toolbar = tb;

            var back = new ToolbarButton();
            back.Content = ImagePool.Home;

            back.Tap += (s, e) => GoBack();

            tb.Buttons.Add(back);
        }
    }
}
