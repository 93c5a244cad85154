using System;


namespace Bridezo.UI
{
    /// <summary>
    /// General interface marking all objects that are property tracking.
    /// </summary>
    public interface IPropertyObject
    {
        PropertyTracking GetPropertyTracking(PropertyAccessor property);
        void SetPropertyTracking(PropertyAccessor property,
                                 PropertyTracking value);

        bool IsDisposed { get; }
        bool IsInitialized { get; }
    }

    /// <summary>
    /// TrackMode determines how the PropertyTracking class behaves when it 
    /// finds a comparison between the current property value and its stored 
    /// default value.
    /// </summary>
    /// <remarks>
    /// TrackMode controls how PropertyTracking processes a change between the 
    /// current property value and its stored default value.
    /// </remarks>
    public enum TrackMode : short
    {
        /// <summary>
        /// Reverts the property value back to the default if the user value is
        /// the same as the default.
        /// </summary>
        Reversible = 0,
        /// <summary>
        /// Keeps the user value even if it is the same as the default.
        /// </summary>
        Keep = 1,
        /// <summary>
        /// Keeps the value that a control's entrance animates to.
        /// </summary>
        Enter = 2,
    }

    [Flags]
    public enum TransitionMask : int
    {
        None = 0x00,
        Fade = 0x01,
        Explode = 0x2,
        Zoom = 0x4,
        Left = 0x08,
        Right = 0x10,
        Top = 0x20,
        Bottom = 0x40,
        RotateCenterY = 0x80,
        RotateTop = 0x100,
        RotateBottom = 0x200,
        RotateCenterX = 0x400,
        RotateLeft = 0x800,
        RotateRight = 0x1000,
        Bounce = 0x2000,

        RotateIn = 0x0,
        RotateOut = 0x4000,
        RotateLeftIn = RotateLeft,
        RotateRightIn = RotateRight,
        RotateLeftOut = RotateLeft | RotateOut,
        RotateRightOut = RotateRight | RotateOut,
        RotateCenterXOut = RotateCenterX | RotateOut,
        RotateCenterYIn = RotateCenterY,
        RotateCenterYOut = RotateCenterY | RotateOut,

        Opacity = 0x8000,
        ScaleY = 0x10000,
        Page = 0x20000,
        ControlTransitions = 0x40000,
        GoingIn = 0x80000,
        GoingOut = 0x100000,
        CrossCut = 0x200000,
        Diamonds = 0x400000,
        HorizontalFade = 0x800000,
        DoNothing = 0x1000000,
        Height = 0x2000000,
        FadeIn = Fade,
        FadeOut = Fade | GoingOut,
        FadeOp = Fade | Opacity,
        Up = Top,
        SlideUp = Top,
        SlideDown = Bottom,
        SlideRight = Right,
        SlideFromRight = Right,
        SlideInLeft = Left | GoingIn,
        SlideOutLeft = Left | GoingOut,
        ScaleFillLeft = Zoom | Left,
        ScaleFillRight = Zoom | Right
    }
}

namespace Bridezo.UI
{
    /// <summary>
    /// What one object keeps for one animated property: the value it had before its first
    /// animation, and the animation that runs now with its end value. An animation that tracks
    /// with Keep makes its end value the kept value; with Reversible the kept value stays, and a
    /// visual state that no longer animates the property brings it back there.
    /// </summary>
    public class PropertyTracking
    {
        internal object BaseValue;
        internal object Target;
        internal Bridezo.Animations.Timeline Timeline;
    }
}
