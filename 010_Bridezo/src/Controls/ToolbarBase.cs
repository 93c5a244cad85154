using Bridezo.Controls.Interfaces;
using Bridezo.Windows;

namespace Bridezo.Controls
{
	/// <summary>
	/// A base for toolbars docked to a Window, with a fixed height of 80. Expanding or collapsing
	/// switches the visual state and asks the window to recompute its client bounds. The window is
	/// assigned only through the explicit IToolbar.Window, and subclasses get a hook just before it
	/// changes. Touches and taps on the toolbar are consumed so they are not handled further.
	/// </summary>
	public abstract class ToolbarBase : CompositeControlBase, IToolbar
	{
		public const int ToolbarSize = 80;
		private Orientation orientation;
		private bool isExpanded;
		private Window window;
		private float transition = 0;

		public ToolbarBase()
		{
			Height = ToolbarSize;
			// Makes the toolbar hit-testable so it receives touches.
			ControlFlags |= ControlFlags.HitTestVisible;
		}

		protected override void Dispose( bool dispose )
		{
			( (IToolbar)this ).Window = null;
			// The window is cleared through the interface setter so OnWindowChanging runs before
			// disposal.
			base.Dispose( dispose );
		}

		/// <summary>
		/// On a screen 640 high, the limit is 320 - 80 = 240.
		/// </summary>
		protected virtual int MaxMenuHeight { get { return Screen.Height / 2 - CollapsedSize; } }

		public bool IsExpanded
		{
			get { return isExpanded; }
			set
			{
				if ( isExpanded != value )
				{
					isExpanded = value;
					// Fires only on a real change.
					OnExpansionChanged();
				}
			}
		}

		public Window Window
		{
			get { return window; }
		}

		public virtual int CollapsedSize { get { return ToolbarSize; } }

		public float Transition
		{
			get { return transition; }
			set
			{
				if ( transition != value )
				{
					transition = value;
					// Fires only on a real change; the base hook does nothing.
					OnTransitionChanged();
				}
			}
		}

		public virtual bool EnableLandscape
		{
			get { return false; }
		}

		protected internal Orientation Orientation
		{
			get { return orientation; }
			set
			{
				if ( value == Orientation.Landscape && !EnableLandscape )
				{
					// Toolbars that do not enable landscape silently stay in portrait, and a
					// coerced value equal to the current one raises no change.
					value = Orientation.Portrait;
				}
				if ( orientation != value )
				{
					orientation = value;
					OnOrientationChanged();
				}
			}
		}

		public virtual int DesiredSize { get { return ToolbarSize; } }
		public virtual int CurrentSize { get { return ToolbarSize; } }

		public override bool CanFocus { get { return false; } }

		Window IToolbar.Window
		{
			get { return window; }
			set
			{
				if ( window != value )
				{
					// Called before the field is updated, so the override receives both values
					// while the field still holds the old window.
					OnWindowChanging( window, value );
					window = value;
				}
			}
		}
		protected virtual void OnWindowChanging( Window oldValue, Window newValue ) { }

		protected internal override void OnTouchDown( TouchEventArgs e )
		{
			e.Handled = true;
			// Marks the touch both handled and cancelled before the base runs.
			e.Cancel = true;
			base.OnTouchDown( e );
		}

		protected internal override void OnTap( TapEventArgs e )
		{
			e.Handled = true;
			base.OnTap( e );
		}

		protected virtual void OnExpansionChanged()
		{
			// State names passed to SetState; Expanded when expanded, otherwise Collapsed.
			SetState( isExpanded ? "Expanded" : "Collapsed" );

			if ( window != null )
			{
				// The window re-reads its client bounds, which change when the toolbar expands or
				// collapses.
				window.UpdateClientBounds();
			}
		}

		protected virtual void OnTransitionChanged()
		{
		}

		protected virtual void OnOrientationChanged()
		{
			Invalidate( InvalidationFlag.Layout );
		}
	}
}
