/*
 * The host form that Program runs: it binds the Bridezo screen to itself, which sizes it to the
 * phone screen (480x800), forwards every paint to the screen and shows the plan usage window.
 */
using System.Drawing;
using System.Windows.Forms;
using Screen = Bridezo.Core.Screen;

namespace FileExplorer
{
    public class Fenberel : Form
    {
        private Screen screen;
        private ExplorerWindow explorerWindow;

        public Fenberel()
        {
            Text = "Suivi conso BT";
            screen = Screen.Initialize(this);
            screen.Renderer.BackgroundColor = Color.White;

            explorerWindow = new ExplorerWindow();
            explorerWindow.Show();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // A paint can arrive before the constructor has stored the screen.
            if (screen != null)
            {
                screen.Invalidate();
                screen.Render();
            }
        }

        /// <summary>
        /// Left empty so the form's background is not painted over the screen.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
