/*
 * Bit flags for a page transition, each moving, fading or zooming the outgoing (source) or
 * incoming (destination) page, combinable in one value.
 */
namespace Bridezo.Controls.Classes
{
    [System.FlagsAttribute]
    public enum PageTransitionMode : uint
    {
        None = 0x0000,
        MoveSrcToRight = 0x0001,
        MoveSrcToLeft = 0x0002,
        MoveSrcDown = 0x0004,
        MoveSrcUp = 0x0008,
        MoveDstToLeft = 0x0010,
        MoveDstToRight = 0x0020,
        MoveDstDown = 0x0040,
        MoveDstUp = 0x0080,
        FadeSrc = 0x0100,
        FadeDst = 0x0200,
        ZoomIn = 0x0400,
        ZoomOut = 0x0800,
        Negative = 0x8000,

        /// <summary>
        /// Composite members add distinct single bits, so each sum equals a bitwise OR, e.g. Fade =
        /// 0x0100 + 0x0200 = 0x0300.
        /// </summary>
        Fade = FadeSrc + FadeDst,
        ShiftUp = FadeDst + MoveDstUp,
        ShiftDown = FadeDst + MoveDstDown,
        ShiftToLeft = FadeDst + MoveDstToRight,
        ShiftToRight = FadeDst + MoveSrcToLeft,

        SwipeToLeft = FadeSrc + MoveSrcToRight + MoveDstToRight,
        SwipeToRight = FadeDst + MoveSrcToLeft + MoveDstToLeft
    }
}
