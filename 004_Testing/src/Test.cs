using System.Windows.Forms;
using Bridezo.WinControls;

namespace Testing
{
    /// <summary>
    /// The program's window: the phone's screen, showing the main page.
    /// </summary>
    public class Test : Form
    {
        public Test()
        {
            Text = "Testing";
            SMApplication.Host(this, new MainPage());
        }
    }
}
