/*
 * Bit flags of a low-level keyboard hook record: extended key, injected, Alt down and key up.
 */
using System;

namespace WorkSpacesClient.Windows.InSession.Keyboard
{
    [Flags]
    public enum KBDLLHOOKSTRUCTFlags : uint
    {
        LLKHF_EXTENDED = 0x01,
        LLKHF_INJECTED = 0x10,
        LLKHF_ALTDOWN = 0x20,
        LLKHF_UP = 0x80,
    }
}
