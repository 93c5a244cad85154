using System.Drawing;
using System.Linq;
using Bridezo.Controls;
using Bridezo.Navigation;
using OutlookHub.Pages;
using Xunit;
using Screen = Bridezo.Core.Screen;

namespace Bridezo.Tests
{
    /// <summary>
    /// The Outlook hub's jobs through its pages, over the stand-ins' sample contacts and mail.
    /// </summary>
    public class OutlookTests
    {
        private static OutlookPanorama Start()
        {
            var hub = new OutlookPanorama();
            PageNavigator.Current.Show( hub );
            Screen.Current.Update();
            return hub;
        }

        private static void Drag( Point from, Point to )
        {
            Screen.Current.TouchDown( from );
            for ( int i = 1; i <= 4; i++ )
            {
                Screen.Current.TouchMove( new Point( from.X + ( to.X - from.X ) * i / 4, from.Y + ( to.Y - from.Y ) * i / 4 ) );
                Screen.Current.Update();
            }
            Screen.Current.TouchUp( to );
            Screen.Current.Update();
        }

        [Fact]
        public void TheHubOpensAndPansToTheInbox()
        {
            OutlookPanorama page = Start();
            Assert.Equal( 2, page.Hub.Sections.Count );
            Drag( new Point( 400, 450 ), new Point( 100, 450 ) );
            System.Threading.Thread.Sleep( 600 );
            Screen.Current.Update();
            Assert.Equal( 1, page.Hub.CurrentSectionIndex );
        }
    }
}
