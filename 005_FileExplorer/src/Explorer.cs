/*
 * Hosts a Bridezo screen inside a Windows Forms window and routes all drawing to it. The
 * constructor runs in a fixed order: it builds the designer settings, binds the screen to the
 * form, sets a white background and shows the main menu. After that, every paint request for the
 * form makes the screen invalidate and render itself.
 */
using System.Drawing;
using System.Windows.Forms;
using Bridezo.Collections;
using Bridezo.Controls;
using Bridezo.Controls.Animations;
using Bridezo.Controls.Classes;
using Bridezo.Controls.Interfaces;
using Bridezo.Core;
using Bridezo.Input;
using Bridezo.OpenGL;
using Bridezo.Traits;
using Bridezo.Visuals;
using Bridezo.Sound;
using Bridezo.Animations;
using Control = Bridezo.Controls.Control;
using Screen = Bridezo.Core.Screen;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using FormWindowState = System.Windows.Forms.FormWindowState;

namespace FileExplorer
{
    public class Explorer : Form
    {
        public bool UseWindowsTimer = true;

        public Explorer()
        {
            InitializeComponent();

            // The form is configured by InitializeComponent first, so the screen is bound to a
            // window that already has its size and settings.
            screen = Screen.Initialize(this);

            screen.Renderer.BackgroundColor = Color.White;


            mainMenu = new MainMenu();
            mainMenu.Show();


            SetTimer();
        }

        private static void SetTimer()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // A paint can arrive before the constructor has stored the screen, so it is skipped
            // until then.
            if (screen != null)
            {
                screen.Invalidate();
                screen.Render();
            }
        }

        /// <summary>
        /// Left empty so Windows Forms does not clear the client area before the screen renders
        /// over it.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, not from the finalizer,
            // and the field may be null.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.SuspendLayout();
            // 
            // Explorer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "Explorer";
            this.Text = "Bridezo";
            this.ResumeLayout(false);

        }
        private Screen screen;
        private MainMenu mainMenu;

        #endregion
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.ComponentModel.IContainer components;
    }
}
