/*
 * Bits combine with |, e.g. Alt|Control = 3.
 */
using System;

namespace StarterDesktopSlideShow
{
    //modifiers of RegisterHotKey
    [Flags]
    public enum ModKeys
    {
        None = 0,
        Alt = 1,
        Control = 2,
        Shift = 4,
        Win = 8
    }
}
