using System.Windows.Forms;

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
            Bridezo.Core.Screen.Initialize(this);
            new MainPage().Show();
        }
    }
}
