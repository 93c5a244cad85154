/*
 * The phone's screen: the window it shows, the controls attached over it (dialogs, tooltips and
 * their backdrops, last attached on top), the focus, and the gestures made out of the touches it
 * is given. Update advances the animations and lays out what is pending; the host draws a frame
 * whenever IsInvalid says that something changed or moves.
 *
 * A touch that moves more than a few pixels is no tap any more; the first control under it, or
 * over it, that can pan and takes the pan in OnBeginPan gets the rest of the gesture as OnPan,
 * then OnFlick when the touch was still moving fast as it ended, then OnEndPan.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Bridezo.Animations;
using Bridezo.Controls;
using Bridezo.OpenGL;
using Bridezo.Controls.Base;

namespace Bridezo.Core
{
    public class Screen
    {
        private const int MaxLayoutPasses = 8;
        private const int LongPressDuration = 800;
        private static Screen current;

        private readonly Size size = new Size( 480, 800 );
        private readonly List<Control> attached = new List<Control>();
        private readonly TouchEventArgs touch = new TouchEventArgs();
        private Window view;
        private Control focused;
        private Control touchTarget;
        private PanEventArgs pan;
        private Point panStart;
        private bool invalid = true;
        private Renderer renderer;
        private Label busyLabel;
        private readonly List<Action> scheduled = new List<Action>();

        public event EventHandler ViewChanged;
        public event EventHandler Closed;
        internal event EventHandler Paint;

        /// <summary>
        /// Raised once the host window can draw.
        /// </summary>
        public event EventHandler Loaded;

        public static Screen Current
        {
            get
            {
                if ( current == null )
                    current = new Screen();
                return current;
            }
        }

        /// <summary>
        /// Binds the screen to the form: the form takes the screen's size, shows it, and hands it
        /// its mouse and keys.
        /// </summary>
        public static Screen Initialize( System.Windows.Forms.Form form )
        {
            Screen screen = Current;
            form.AutoScroll = false;
            form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            form.MaximizeBox = false;
            form.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            form.Location = Point.Empty;
            form.ClientSize = screen.size;
            form.KeyPreview = true;
            form.KeyDown += delegate( object sender, System.Windows.Forms.KeyEventArgs e ) { screen.KeyDown( e ); };
            form.KeyPress += delegate( object sender, System.Windows.Forms.KeyPressEventArgs e ) { screen.KeyPress( e ); };
            form.Controls.Add( new Bridezo.WinControls.ScreenView( screen ) { Dock = System.Windows.Forms.DockStyle.Fill } );
            return screen;
        }

        internal void OnLoaded()
        {
            if ( Loaded != null )
                Loaded( this, EventArgs.Empty );
        }

        public Renderer Renderer
        {
            get
            {
                if ( renderer == null )
                    renderer = new Renderer( this );
                return renderer;
            }
        }

        public int Width { get { return size.Width; } }
        public int Height { get { return size.Height; } }

        public Window View
        {
            get { return view; }
        }

        /// <summary>
        /// Shows the window in place of the one before; ViewChanged gets the window as sender.
        /// </summary>
        public void Show( Window window )
        {
            view = window;
            window.Bounds = new Rectangle( Point.Empty, size );
            Invalidate();
            if ( ViewChanged != null )
                ViewChanged( window, EventArgs.Empty );
        }

        /// <summary>
        /// Puts the control over the window and over what was attached before.
        /// </summary>
        public void Attach( Control control )
        {
            if ( !attached.Contains( control ) )
            {
                attached.Add( control );
                control.Invalidate( InvalidationFlag.Layout );
            }
        }

        public void Detach( Control control )
        {
            attached.Remove( control );
            Invalidate();
        }

        /// <summary>
        /// Ends the application.
        /// </summary>
        public void Close()
        {
            if ( Closed != null )
                Closed( this, EventArgs.Empty );
        }

        /// <summary>
        /// Draws a frame now, for work that keeps the screen from its frames a while.
        /// </summary>
        public void Progress()
        {
            if ( Paint != null )
                Paint( this, EventArgs.Empty );
        }

        public void Render()
        {
            Progress();
        }

        /// <summary>
        /// While set, a "Please wait..." note lies over the screen.
        /// </summary>
        public bool IsBusy
        {
            get { return busyLabel != null; }
            set
            {
                if ( value == IsBusy )
                    return;
                if ( value )
                {
                    busyLabel = new Label() { Text = "Please wait...", Alignment = Alignment.Center, LineAlignment = Alignment.Center, Color = Color.Black, TextColor = Color.White, Opacity = 200, Margin = Margin.Centered, Size = new Size( 240, 64 ) };
                    busyLabel.Background = new Bridezo.Shapes.BackgroundShape();
                    Attach( busyLabel );
                }
                else
                {
                    Detach( busyLabel );
                    busyLabel = null;
                }
            }
        }

        public Control FocusedControl
        {
            get { return focused; }
            internal set
            {
                if ( focused == value )
                    return;
                Control old = focused;
                focused = value;
                if ( old != null )
                    old.OnLostFocus();
                if ( value != null )
                    value.OnGotFocus();
            }
        }

        /// <summary>
        /// The window, then the attached controls, in drawing order.
        /// </summary>
        internal IEnumerable<Control> Roots
        {
            get
            {
                if ( view != null )
                    yield return view;
                foreach ( Control control in attached.ToArray() )
                    yield return control;
            }
        }

        public void Invalidate()
        {
            invalid = true;
        }

        /// <summary>
        /// Runs the action, from any thread, on the screen's thread with the next update.
        /// </summary>
        public void Schedule( Action action )
        {
            lock ( scheduled )
                scheduled.Add( action );
            Invalidate();
        }

        /// <summary>
        /// Whether a frame has to be drawn; drawing one clears it.
        /// </summary>
        public bool IsInvalid
        {
            get { return invalid || Animator.IsAnimating; }
            internal set { invalid = value; }
        }

        /// <summary>
        /// Advances the animations and lays out what is pending.
        /// </summary>
        public void Update()
        {
            Action[] actions;
            lock ( scheduled )
            {
                actions = scheduled.ToArray();
                scheduled.Clear();
            }
            foreach ( Action action in actions )
                action();
            Animator.Tick( Environment.TickCount );
            CheckLongPress();
            for ( int pass = 0; pass < MaxLayoutPasses; pass++ )
            {
                bool pending = false;
                foreach ( Control root in Roots )
                {
                    if ( root != view )
                        root.Bounds = root.Margin.Layout( root.Bounds, size );
                    if ( root.IsLayoutPending )
                    {
                        pending = true;
                        root.PerformLayout();
                    }
                }
                if ( !pending )
                    break;
            }
        }

        #region Input

        private Control HitTest( Point point )
        {
            List<Control> roots = new List<Control>( Roots );
            for ( int i = roots.Count - 1; i >= 0; i-- )
            {
                FormBase form = roots[ i ] as FormBase;
                if ( form != null && form != view && !form.IsShown )
                    continue;
                Control hit = HitTest( roots[ i ], point );
                if ( hit != null )
                    return hit;
            }
            return null;
        }

        private static Control HitTest( Control control, Point point )
        {
            if ( !control.Visible || !control.Enabled || !control.Bounds.Contains( point ) )
                return null;
            CompositeControlBase composite = control as CompositeControlBase;
            if ( composite != null )
            {
                Point local = new Point( point.X - control.X, point.Y - control.Y );
                Control[] children = composite.VisibleControls.ToArray();
                for ( int i = children.Length - 1; i >= 0; i-- )
                {
                    Control hit = HitTest( children[ i ], local );
                    if ( hit != null )
                        return hit;
                }
            }
            return ( control.ControlFlags & ControlFlags.HitTestVisible ) != 0 ? control : null;
        }

        /// <summary>
        /// Raises a long press once a touch has stayed still long enough, on the first control
        /// under it, or over it, that enables long presses.
        /// </summary>
        private void CheckLongPress()
        {
            if ( !touch.IsTouched || touch.IsLongPressed || touch.IsMotionDetected )
                return;
            touch.ActualizeDuration();
            if ( touch.Duration < LongPressDuration )
                return;
            for ( Control c = touchTarget; c != null; c = c.Parent )
            {
                if ( ( c.ControlFlags & ControlFlags.EnableLongPress ) != 0 )
                {
                    touch.IsLongPressed = true;
                    c.OnLongPress( touch );
                    return;
                }
            }
        }

        public void TouchDown( Point point )
        {
            touch.StartPosition = point;
            touch.ActualizeDuration();
            touch.IsTouched = true;
            touch.Handled = false;
            touch.Cancel = false;
            touch.ControlToPan = null;
            touch.IsLongPressed = false;
            touchTarget = HitTest( point );
            for ( Control c = touchTarget; c != null && !touch.Handled; c = c.Parent )
                c.OnTouchDown( touch );
        }

        public void TouchMove( Point point )
        {
            if ( !touch.IsTouched )
                return;
            touch.Position = point;
            if ( touch.PanMode )
            {
                pan.Handled = false;
                pan.Value = new Point( panStart.X + touch.Dx, panStart.Y + touch.Dy );
                touch.ControlToPan.OnPan( pan );
            }
            else if ( touch.IsMotionDetected && !touch.Cancel && touch.ControlToPan == null )
            {
                BeginPan();
            }
        }

        private void BeginPan()
        {
            for ( Control c = touchTarget; c != null; c = c.Parent )
            {
                if ( ( c.ControlFlags & ControlFlags.CanPan ) == 0 )
                    continue;
                pan = new PanEventArgs( touch );
                c.OnBeginPan( pan );
                if ( pan.Handled )
                {
                    touch.ControlToPan = c;
                    touch.PanMode = true;
                    panStart = pan.Value;
                    if ( touchTarget != null )
                        touchTarget.OnTouchUp( touch );
                    return;
                }
            }
        }

        public void TouchUp( Point point )
        {
            if ( !touch.IsTouched )
                return;
            if ( point != touch.Position )
                touch.Position = point;
            else
                touch.ActualizeDuration();
            touch.IsTouched = false;
            if ( touch.PanMode )
            {
                Control c = touch.ControlToPan;
                touch.PanMode = false;
                if ( touch.Velocity >= TouchEventArgs.LongFlickVelocity )
                    c.OnFlick( touch );
                c.OnEndPan( EventArgs.Empty );
                return;
            }
            if ( touchTarget == null )
                return;
            touchTarget.OnTouchUp( touch );
            if ( touch.IsMotionDetected || touch.IsLongPressed || touch.IsTooLongPressed )
                return;
            TapEventArgs tap = new TapEventArgs();
            Control before = focused;
            for ( Control c = touchTarget; c != null && !tap.Handled; c = c.Parent )
                c.OnTap( tap );
            for ( Control c = touchTarget; c != null && focused == before; c = c.Parent )
            {
                if ( c.CanFocus )
                {
                    c.Focus();
                    break;
                }
            }
        }

        /// <summary>
        /// The focused control while it is on the screen, else the window.
        /// </summary>
        private Control KeyTarget
        {
            get
            {
                Control root = focused;
                while ( root != null && root.Parent != null )
                    root = root.Parent;
                return root != null && ( root == view || attached.Contains( root ) ) ? focused : view;
            }
        }

        public void KeyDown( System.Windows.Forms.KeyEventArgs e )
        {
            FormBase form = attached.Count > 0 ? attached[ attached.Count - 1 ] as FormBase : null;
            if ( form != null && form.IsShown && ( e.KeyCode == System.Windows.Forms.Keys.Escape || e.KeyCode == System.Windows.Forms.Keys.Return ) )
            {
                // The back key closes what is open over the window, Enter answers a dialog OK.
                DialogBase dialog = form as DialogBase;
                if ( dialog != null )
                    dialog.Result = e.KeyCode == System.Windows.Forms.Keys.Return ? DialogResult.OK : DialogResult.Cancel;
                form.Hide();
                e.SuppressKeyPress = true;
                return;
            }
            for ( Control c = KeyTarget; c != null && !e.Handled; c = c.Parent )
                c.OnKeyDown( e );
        }

        public void KeyPress( System.Windows.Forms.KeyPressEventArgs e )
        {
            for ( Control c = KeyTarget; c != null && !e.Handled; c = c.Parent )
                c.OnKeyPress( e );
        }

        #endregion
    }
}
