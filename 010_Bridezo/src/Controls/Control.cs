/*
 * The base of everything on the screen. A control has bounds in its parent's coordinates, a list
 * of shapes it is drawn with (its background first), a chrome drawn over its children, and a
 * chain of transformations. Changes are collected with Invalidate and handled in one layout pass
 * a frame: the screen calls OnLayout while any reason is pending and clears the reasons after it
 * returns. The first layout pass applies the control's style and creates its default background
 * and chrome.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Bridezo.Animations;
using Bridezo.Core;
using Bridezo.Shapes;
using Bridezo.UI;
using Bridezo.Windows;
using Bridezo.Windows.Styles;

namespace Bridezo.Controls
{
    public class Control : IPropertyObject, IDisposable
    {
        public static readonly PropertyAccessor<Control, int> OpacityProperty = PropertyAccessor.Register<Control, int>(
            "Opacity", c => c.Opacity, ( c, v ) => c.Opacity = v );

        public static readonly PropertyAccessor<Control, bool> VisibleProperty = PropertyAccessor.Register<Control, bool>(
            "Visible", c => c.Visible, ( c, v ) => c.Visible = v );

        public static readonly PropertyAccessor<Control, ScaleTransform> ScaleProperty = PropertyAccessor.Register<Control, ScaleTransform>(
            "Scale",
            c => new ScaleTransform( c.Projection.Scale.ScaleX, c.Projection.Scale.ScaleY ),
            ( c, v ) =>
            {
                c.Projection.Scale.ScaleX = v.ScaleX;
                c.Projection.Scale.ScaleY = v.ScaleY;
                c.Invalidate( InvalidationFlag.Appearance );
            } );

        public static readonly PropertyAccessor<Control, Color> ColorProperty = PropertyAccessor.Register<Control, Color>(
            "Color", c => c.Color, ( c, v ) => c.Color = v );

        public static readonly PropertyAccessor<Control, Color> TextColorProperty = PropertyAccessor.Register<Control, Color>(
            "TextColor", c => c.TextColor, ( c, v ) => c.TextColor = v );

        private Control parent;
        private Rectangle bounds;
        private Margin margin;
        private ControlFlags controlFlags = ControlFlags.HitTestVisible | ControlFlags.StretchHorizontal;
        private InvalidationFlag invalidation = InvalidationFlag.Layout;
        private bool visible = true;
        private bool enabled = true;
        private bool isFocusable = true;
        private StyleDictionary styles;
        private int opacity = 255;
        private ContextMenu contextMenu;
        private Shape background;
        private Shape chrome;
        private Color color;
        private Color textColor;
        private Color chromeColor;
        private Transformation transformation;
        private Projection projection;
        private readonly LinkedList<Shape> shapes = new LinkedList<Shape>();
        private Dictionary<PropertyAccessor, PropertyTracking> trackings;
        private bool isDisposed;
        private bool isInitialized;
        internal readonly Dictionary<VisualStateGroup, VisualState> VisualStates = new Dictionary<VisualStateGroup, VisualState>();
        internal DblLinkedNode<Control> VisibleNode;

        public event EventHandler SizeChanged;
        public event EventHandler LocationChanged;
        public event EventHandler<TapEventArgs> Tap;
        public event EventHandler<TouchEventArgs> TouchDown;
        public event EventHandler<CommandEventArgs> CommandRaised;
        public event EventHandler Disposed;

        #region Geometry

        public static Rectangle ScaledRect( int x, int y, int width, int height )
        {
            return new Rectangle( x, y, width, height );
        }

        public static Point ScaledPoint( int x, int y )
        {
            return new Point( x, y );
        }

        public static Size ScaledSize( int width, int height )
        {
            return new Size( width, height );
        }

        public Rectangle Scale( Rectangle rect )
        {
            return rect;
        }

        public Rectangle Bounds
        {
            get { return bounds; }
            set
            {
                if ( bounds == value )
                    return;
                Rectangle old = bounds;
                bounds = value;
                if ( old.Size != value.Size )
                {
                    if ( old.Width != value.Width )
                        Invalidate( InvalidationFlag.Width );
                    OnSizeChanging( old.Size );
                    OnSizeChanged();
                }
                else
                {
                    Screen.Current.Invalidate();
                }
                if ( old.Location != value.Location && LocationChanged != null )
                    LocationChanged( this, EventArgs.Empty );
            }
        }

        public Size Size
        {
            get { return bounds.Size; }
            set { Bounds = new Rectangle( bounds.Location, value ); }
        }

        public Point Location
        {
            get { return bounds.Location; }
            set { Bounds = new Rectangle( value, bounds.Size ); }
        }

        public int X { get { return bounds.X; } }
        public int Y
        {
            get { return bounds.Y; }
            set { Location = new Point( bounds.X, value ); }
        }

        public int Bottom { get { return bounds.Bottom; } }
        public int Left { get { return bounds.Left; } }

        public int Width
        {
            get { return bounds.Width; }
            set { Size = new Size( value, bounds.Height ); }
        }

        public int Height
        {
            get { return bounds.Height; }
            set { Size = new Size( bounds.Width, value ); }
        }

        /// <summary>
        /// The area, in the control's own coordinates, that its children are laid out in.
        /// </summary>
        public virtual Rectangle ClientBounds
        {
            get { return new Rectangle( Point.Empty, bounds.Size ); }
        }

        public Margin Margin
        {
            get { return margin; }
            set
            {
                margin = value;
                Invalidate( InvalidationFlag.Margin );
                if ( parent != null )
                    parent.Invalidate( InvalidationFlag.Layout );
            }
        }

        public Point PointToScreen( Point point )
        {
            for ( Control c = this; c != null; c = c.parent )
                point.Offset( c.bounds.Location );
            return point;
        }

        public Point PointToClient( Point point )
        {
            for ( Control c = this; c != null; c = c.parent )
                point.Offset( -c.bounds.X, -c.bounds.Y );
            return point;
        }

        #endregion

        #region Appearance

        public bool Visible
        {
            get { return visible; }
            set
            {
                if ( visible != value )
                {
                    visible = value;
                    Invalidate( InvalidationFlag.Appearance );
                }
            }
        }

        /// <summary>
        /// Whether the control, and what it holds, takes touches.
        /// </summary>
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if ( enabled != value )
                {
                    enabled = value;
                    OnEnabledChanged();
                }
            }
        }

        protected virtual void OnEnabledChanged()
        {
            Invalidate( InvalidationFlag.Appearance );
        }

        /// <summary>
        /// From 0 (transparent) to 255 (opaque).
        /// </summary>
        public int Opacity
        {
            get { return opacity; }
            set
            {
                value = ValidateOpacity( value );
                if ( opacity != value )
                {
                    opacity = value;
                    Invalidate( InvalidationFlag.Appearance );
                }
            }
        }

        protected static int ValidateOpacity( int value )
        {
            return value < 0 ? 0 : value > 255 ? 255 : value;
        }

        /// <summary>
        /// The color of the background; unset, the background's own color.
        /// </summary>
        public Color Color
        {
            get { return color.IsEmpty && background != null ? background.Color : color; }
            set
            {
                color = value;
                if ( background != null )
                    background.Color = value;
                Invalidate( InvalidationFlag.Appearance );
            }
        }

        public virtual Color TextColor
        {
            get { return textColor; }
            set
            {
                textColor = value;
                Invalidate( InvalidationFlag.Appearance );
            }
        }

        /// <summary>
        /// The text color, or unset, that of the nearest control around it that has one.
        /// </summary>
        protected Color InheritedTextColor
        {
            get
            {
                Control c = this;
                while ( c != null && c.textColor.IsEmpty )
                    c = c.parent;
                return c != null ? c.textColor : Color.Empty;
            }
        }

        public Color ChromeColor
        {
            get { return chromeColor; }
            set
            {
                chromeColor = value;
                if ( chrome != null )
                    chrome.Color = value;
                Invalidate( InvalidationFlag.Appearance );
            }
        }

        /// <summary>
        /// The shape under everything else; it is the first of Shapes.
        /// </summary>
        public Shape Background
        {
            get { return background; }
            set
            {
                if ( background != null )
                    shapes.Remove( background );
                background = value;
                if ( value != null )
                {
                    if ( !color.IsEmpty )
                        value.Color = color;
                    value.Bounds = new Rectangle( Point.Empty, Size );
                    shapes.AddFirst( value );
                }
                Invalidate( InvalidationFlag.Appearance );
            }
        }

        /// <summary>
        /// The shape drawn over the control and its children.
        /// </summary>
        public Shape Chrome
        {
            get { return chrome; }
            set
            {
                chrome = value;
                if ( value != null )
                {
                    if ( !chromeColor.IsEmpty )
                        value.Color = chromeColor;
                    value.Bounds = new Rectangle( Point.Empty, Size );
                }
                Invalidate( InvalidationFlag.Appearance );
            }
        }

        protected internal LinkedList<Shape> Shapes
        {
            get { return shapes; }
        }

        public Transformation Transformation
        {
            get { return transformation; }
            set
            {
                transformation = value;
                Invalidate( InvalidationFlag.Appearance );
            }
        }

        /// <summary>
        /// The scale, rotation and translation of the control, joined to its Transformation when
        /// first asked for.
        /// </summary>
        public Projection Projection
        {
            get
            {
                if ( projection == null )
                    projection = new Projection( this );
                return projection;
            }
        }

        public Style Style { get; set; }

        /// <summary>
        /// The styles that the control and its children, of a class or a style name, take on when
        /// they have none of their own.
        /// </summary>
        public StyleDictionary Styles
        {
            get
            {
                if ( styles == null )
                    styles = new StyleDictionary();
                return styles;
            }
            set { styles = value; }
        }

        public string StyleName { get; set; }
        public VisualStateManager StateManager { get; set; }

        public void SetState( string name )
        {
            VisualStateManager manager = StateManager ?? VisualStateManager.GetClassManager( GetType() );
            if ( manager != null )
                manager.GoToState( this, name );
        }

        /// <summary>
        /// Builds the shapes' elements now rather than at the next frame.
        /// </summary>
        public void PreLoad()
        {
            foreach ( Shape shape in shapes )
                shape.PreLoad();
        }

        protected virtual Shape CreateDefaultBackground()
        {
            return null;
        }

        protected virtual Shape CreateDefaultChrome()
        {
            return null;
        }

        /// <summary>
        /// Applies the style, then gives the control the default background and chrome that
        /// neither the style nor the user set.
        /// </summary>
        protected virtual void ApplyStyle()
        {
            for ( Control c = this; Style == null && c != null; c = c.parent )
            {
                if ( c.styles != null )
                    Style = c.styles.Find( this );
            }
            if ( Style != null )
                Style.Apply( this );
            if ( background == null )
                Background = CreateDefaultBackground();
            if ( chrome == null )
                Chrome = CreateDefaultChrome();
        }

        #endregion

        #region Tree

        public Control Parent
        {
            get { return parent; }
            internal set
            {
                parent = value;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        public Screen Screen
        {
            get { return Screen.Current; }
        }

        /// <summary>
        /// The window that holds the control.
        /// </summary>
        public Window Window
        {
            get
            {
                Control c = this;
                while ( c != null && !( c is Window ) )
                    c = c.parent;
                return (Window)c;
            }
        }

        public ControlFlags ControlFlags
        {
            get { return controlFlags; }
            set { controlFlags = value; }
        }

        /// <summary>
        /// Whether the control takes pans.
        /// </summary>
        public bool CanPan
        {
            get { return ( controlFlags & ControlFlags.CanPan ) != 0; }
            set { controlFlags = value ? controlFlags | ControlFlags.CanPan : controlFlags & ~ControlFlags.CanPan; }
        }

        #endregion

        #region Layout

        public void Invalidate( InvalidationFlag flag )
        {
            invalidation |= flag;
            if ( ( flag & InvalidationFlag.Parent ) != 0 && parent != null )
                parent.Invalidate( InvalidationFlag.Layout );
            Screen.Current.Invalidate();
        }

        /// <summary>
        /// Whether any of the reasons in mask is pending.
        /// </summary>
        protected bool CheckFlag( InvalidationFlag mask )
        {
            return ( invalidation & mask ) != 0;
        }

        /// <summary>
        /// Lays the control out for what is pending, then its children.
        /// </summary>
        internal void PerformLayout()
        {
            ApplyStyleOnce();
            if ( invalidation != InvalidationFlag.None )
            {
                InvalidationFlag pending = invalidation;
                OnLayout();
                invalidation &= ~pending;
            }
            foreach ( Control child in LayoutChildren )
                child.PerformLayout();
        }

        /// <summary>
        /// Applies the style at the first layout, or before it when a parent needs the styled size.
        /// </summary>
        internal void ApplyStyleOnce()
        {
            if ( !isInitialized )
            {
                isInitialized = true;
                ApplyStyle();
            }
        }

        internal virtual IEnumerable<Control> LayoutChildren
        {
            get { return new Control[ 0 ]; }
        }

        internal bool IsLayoutPending
        {
            get
            {
                if ( invalidation != InvalidationFlag.None || !isInitialized )
                    return true;
                foreach ( Control child in LayoutChildren )
                {
                    if ( child.IsLayoutPending )
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Sizes the background and chrome to the control.
        /// </summary>
        protected virtual void OnLayout()
        {
            if ( background != null )
                background.Bounds = new Rectangle( Point.Empty, Size );
            if ( chrome != null )
                chrome.Bounds = new Rectangle( Point.Empty, Size );
        }

        /// <summary>
        /// Called once the new size is in place, with the size before.
        /// </summary>
        protected virtual void OnSizeChanging( Size oldValue )
        {
        }

        protected virtual void OnSizeChanged()
        {
            Invalidate( InvalidationFlag.Size );
            if ( parent != null )
                parent.OnChildSizeChanged( this );
            if ( SizeChanged != null )
                SizeChanged( this, EventArgs.Empty );
        }

        /// <summary>
        /// Called when a child's size changed; a panel that lays its children out by their sizes
        /// lays them out again.
        /// </summary>
        internal virtual void OnChildSizeChanged( Control child )
        {
        }

        /// <summary>
        /// Scrolls what holds the control until the control can be seen.
        /// </summary>
        public virtual void BringIntoView( bool animated )
        {
            if ( parent != null )
                parent.BringIntoView( bounds, animated );
        }

        /// <summary>
        /// Scrolls what holds the control until the rectangle, in the control's coordinates, can
        /// be seen.
        /// </summary>
        public virtual void BringIntoView( Rectangle rect, bool animated )
        {
            if ( parent != null )
            {
                rect.Offset( bounds.Location );
                parent.BringIntoView( rect, animated );
            }
        }

        /// <summary>
        /// Brings a control that a gesture left between positions back to one.
        /// </summary>
        public virtual void EnsureRestState( bool animated )
        {
        }

        #endregion

        #region Input

        public virtual bool CanFocus
        {
            get { return isFocusable; }
        }

        public bool IsFocusable
        {
            get { return isFocusable; }
            set { isFocusable = value; }
        }

        public void Focus()
        {
            if ( CanFocus )
                Screen.Current.FocusedControl = this;
        }

        public virtual void OnGotFocus()
        {
            Invalidate( InvalidationFlag.Appearance );
        }

        public virtual void OnLostFocus()
        {
            Invalidate( InvalidationFlag.Appearance );
        }

        protected internal virtual void OnTouchDown( TouchEventArgs e )
        {
            if ( TouchDown != null )
                TouchDown( this, e );
        }

        /// <summary>
        /// The touch that began on the control ended, or turned into a pan.
        /// </summary>
        protected internal virtual void OnTouchUp( TouchEventArgs e )
        {
        }

        protected internal virtual void OnTap( TapEventArgs e )
        {
            if ( Tap != null )
                Tap( this, e );
        }

        /// <summary>
        /// The menu that a long press on the control opens.
        /// </summary>
        public ContextMenu ContextMenu
        {
            get { return contextMenu; }
            set
            {
                contextMenu = value;
                if ( value != null )
                    ControlFlags |= ControlFlags.EnableLongPress;
                else
                    ControlFlags &= ~ControlFlags.EnableLongPress;
            }
        }

        /// <summary>
        /// A touch held still on a control that enables long presses: opens the context menu.
        /// </summary>
        protected internal virtual void OnLongPress( TouchEventArgs e )
        {
            if ( contextMenu != null )
                contextMenu.Show( this );
        }

        protected internal virtual void OnFlick( TouchEventArgs e )
        {
        }

        protected internal virtual void OnBeginPan( PanEventArgs e )
        {
        }

        protected internal virtual void OnPan( PanEventArgs e )
        {
        }

        protected internal virtual void OnEndPan( EventArgs e )
        {
        }

        protected internal virtual void OnKeyDown( System.Windows.Forms.KeyEventArgs e )
        {
        }

        protected internal virtual void OnKeyPress( System.Windows.Forms.KeyPressEventArgs e )
        {
        }

        #endregion

        #region Commands

        public void RaiseCommand( ICommand command )
        {
            RaiseCommand( new CommandEventArgs( command ) );
        }

        /// <summary>
        /// Routes the command from the control up through its parents until one handles it, then
        /// raises the command's Executed.
        /// </summary>
        public void RaiseCommand( CommandEventArgs e )
        {
            if ( e.Owner == null )
                e.Owner = this;
            for ( Control c = this; c != null && !e.Handled; c = c.RoutingParent )
                c.OnCommand( e );
            Command command = e.Command as Command;
            if ( command != null )
                command.OnExecuted( this, e );
        }

        /// <summary>
        /// Where a command goes on from the control: its parent, unless it is shown for another.
        /// </summary>
        internal virtual Control RoutingParent
        {
            get { return parent; }
        }

        protected virtual void OnCommand( CommandEventArgs e )
        {
            if ( CommandRaised != null )
                CommandRaised( this, e );
        }

        /// <summary>
        /// Runs the action on the screen's thread, with its next frame.
        /// </summary>
        public void Invoke( Action action )
        {
            Screen.Current.Schedule( action );
        }

        public void Invoke( Delegate method )
        {
            Screen.Current.Schedule( delegate { method.DynamicInvoke(); } );
        }

        #endregion

        #region IPropertyObject

        public PropertyTracking GetPropertyTracking( PropertyAccessor property )
        {
            PropertyTracking tracking = null;
            if ( trackings != null )
                trackings.TryGetValue( property, out tracking );
            return tracking;
        }

        public void SetPropertyTracking( PropertyAccessor property, PropertyTracking value )
        {
            if ( trackings == null )
                trackings = new Dictionary<PropertyAccessor, PropertyTracking>();
            trackings[ property ] = value;
        }

        public bool IsDisposed
        {
            get { return isDisposed; }
        }

        public bool IsInitialized
        {
            get { return isInitialized; }
        }

        #endregion

        protected static void DisposeObject( IDisposable obj )
        {
            if ( obj != null )
                obj.Dispose();
        }

        public virtual void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        protected virtual void Dispose( bool dispose )
        {
            if ( isDisposed )
                return;
            isDisposed = true;
            if ( trackings != null )
            {
                foreach ( KeyValuePair<PropertyAccessor, PropertyTracking> pair in trackings )
                    pair.Key.StopAnimation( this );
            }
            if ( Screen.Current.FocusedControl == this )
                Screen.Current.FocusedControl = null;
            foreach ( Shape shape in shapes )
                shape.Dispose();
            shapes.Clear();
            if ( chrome != null )
                chrome.Dispose();
            if ( Disposed != null )
                Disposed( this, EventArgs.Empty );
        }
    }
}
