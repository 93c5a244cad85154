/*
 * Runs a Bridezo application in a window of the phone screen's size: the window draws the screen
 * with OpenGL ES through EGL whenever it changed or animates, and turns its mouse into touches
 * and its keys into the focused control's.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Bridezo.Controls;
using Bridezo.Core;
using Bridezo.OpenGL.Native;
using Screen = Bridezo.Core.Screen;

namespace Bridezo.WinControls
{
    public static class SMApplication
    {
        /// <summary>
        /// Shows a new page of the type in a window with the title, and returns when the screen
        /// or the window closes.
        /// </summary>
        public static void Run<TPage>( string title ) where TPage : Page, new()
        {
            using ( Form form = new Form() )
            {
                form.Text = title;
                Host( form, new TPage() );
                Application.Run( form );
                Page page = Screen.Current.View as Page;
                if ( page != null && !page.IsDisposed )
                    page.OnExitApplication();
            }
        }

        /// <summary>
        /// Makes the form a window of the phone screen's size that draws the screen, turns its
        /// mouse into touches and its keys into the focused control's, and shows the page.
        /// </summary>
        public static void Host( Form form, Page page )
        {
            Screen screen = Screen.Current;
            ScreenView view = new ScreenView( screen );
            form.FormBorderStyle = FormBorderStyle.FixedSingle;
            form.MaximizeBox = false;
            form.StartPosition = FormStartPosition.Manual;
            form.Location = Point.Empty;
            form.ClientSize = new Size( screen.Width, screen.Height );
            form.KeyPreview = true;
            form.KeyDown += delegate( object sender, KeyEventArgs e ) { screen.KeyDown( e ); };
            form.KeyPress += delegate( object sender, KeyPressEventArgs e ) { screen.KeyPress( e ); };
            view.Dock = DockStyle.Fill;
            form.Controls.Add( view );
            page.Show();
        }
    }

    /// <summary>
    /// The part of the window that the screen is drawn in, with its own EGL surface.
    /// </summary>
    internal class ScreenView : System.Windows.Forms.Control
    {
        private readonly Screen screen;
        private readonly Renderer renderer;
        private readonly Timer timer = new Timer() { Interval = 15 };
        private IntPtr display;
        private IntPtr surface;

        public ScreenView( Screen screen )
        {
            this.screen = screen;
            renderer = new Renderer( screen );
            SetStyle( ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.Opaque, true );
            screen.Closed += OnScreenClosed;
            screen.Paint += OnFrame;
            timer.Tick += OnFrame;
        }

        protected override void OnHandleCreated( EventArgs e )
        {
            base.OnHandleCreated( e );
            int major, minor, count;
            display = egl.GetDisplay( IntPtr.Zero );
            egl.Initialize( display, out major, out minor );
            IntPtr[] configs = new IntPtr[ 1 ];
            egl.ChooseConfig( display, new int[] { egl.SurfaceType, egl.WindowBit, egl.RenderableType, egl.OpenGLES, egl.None }, configs, 1, out count );
            surface = egl.CreateWindowSurface( display, configs[ 0 ], Handle, null );
            IntPtr context = egl.CreateContext( display, configs[ 0 ], IntPtr.Zero, new int[] { egl.ContextClientVersion, 1, egl.None } );
            egl.MakeCurrent( display, surface, surface, context );
            timer.Start();
        }

        private void OnFrame( object sender, EventArgs e )
        {
            screen.Update();
            if ( screen.IsInvalid && surface != IntPtr.Zero )
            {
                renderer.Render();
                egl.SwapBuffers( display, surface );
            }
        }

        protected override void OnPaint( PaintEventArgs e )
        {
            screen.Invalidate();
        }

        protected override void OnMouseDown( MouseEventArgs e )
        {
            if ( e.Button == MouseButtons.Left )
                screen.TouchDown( e.Location );
        }

        protected override void OnMouseMove( MouseEventArgs e )
        {
            screen.TouchMove( e.Location );
        }

        protected override void OnMouseUp( MouseEventArgs e )
        {
            if ( e.Button == MouseButtons.Left )
                screen.TouchUp( e.Location );
        }

        private void OnScreenClosed( object sender, EventArgs e )
        {
            FindForm().Close();
        }

        protected override void Dispose( bool disposing )
        {
            timer.Dispose();
            screen.Closed -= OnScreenClosed;
            screen.Paint -= OnFrame;
            if ( display != IntPtr.Zero )
                egl.Terminate( display );
            display = IntPtr.Zero;
            surface = IntPtr.Zero;
            base.Dispose( disposing );
        }
    }
}
