using System;

namespace Bridezo.Controls
{
    [Flags]
    public enum ControlFlags
    {
        None = 0,
        /// <summary>Touches may land on the control.</summary>
        HitTestVisible = 0x01,
        /// <summary>The control takes part in pan gestures that begin over it.</summary>
        CanPan = 0x02,
        /// <summary>Holding a touch on the control raises a long press.</summary>
        EnableLongPress = 0x04,
        /// <summary>The control takes the width its container offers.</summary>
        StretchHorizontal = 0x08,
        /// <summary>The window has no close key of its own: its controls close it.</summary>
        NotCloseable = 0x10,
        /// <summary>The control takes touches and the whole area its container offers.</summary>
        Fill = HitTestVisible | StretchHorizontal,
    }

    /// <summary>
    /// Why a control has to be laid out again; OnLayout tests the reasons with CheckFlag.
    /// </summary>
    [Flags]
    public enum InvalidationFlag
    {
        None = 0,
        Appearance = 0x01,
        Layout = 0x02,
        Size = 0x04,
        Width = 0x08,
        Text = 0x10,
        Margin = 0x20,
        Internal = 0x40,
        /// <summary>The children changed.</summary>
        Controls = 0x80,
        /// <summary>The control's container has to lay it out again.</summary>
        Parent = 0x100,
        /// <summary>The bounds changed size.</summary>
        Bounds = Size,
        LayoutAppearance = Layout | Appearance,
        Transformation = 0x100,
        Redraw = Appearance,
        InvalidText = Text,
        InvalidBounds = Size,
        LayoutMask = Layout | Size | Width | Margin | Controls,
    }

    [Flags]
    public enum PanDirection
    {
        None = 0,
        Left = 0x01,
        Right = 0x02,
        Up = 0x04,
        Down = 0x08,
    }
}
