using System;

namespace Bridezo.Navigation
{
    /// <summary>
    /// How a page replaces the one before it. RemoveFromStack and Replace leave the page before out
    /// of the back stack; the others keep it there.
    /// </summary>
    [Flags]
    public enum PageTransitionMode
    {
        None = 0,
        FromRight = 0x1,
        FromBottom = 0x2,
        FadeIn = 0x4,
        FadeOutOp = 0x8,
        Slide = 0x10,
        ShowAbove = 0x20,
        PopOut = 0x40,
        Receding = 0x80,
        Pull = 0x100,
        Push = 0x200,
        Down = 0x400,
        Overlay = 0x800,
        FowardInHistory = 0x1000,
        RemoveFromStack = 0x2000,
        Replace = 0x4000 | RemoveFromStack,
        ReplaceAndKeep = 0x8000,
        ReplaceExplode = 0x10000 | Replace
    }
}
