using System;
using System.Runtime.InteropServices;
using WorkSpacesClient.Binding.Windows.PCoIP;
using WorkSpacesClient.Common.InSession;

namespace WorkSpacesClient.Windows.InSession.Pcoip
{
    /// <summary>
    /// Reads the PCoIP client's keyboard-state reports (one bit per lock key: 1 Caps, 2 Num,
    /// 4 Scroll, 8 Kana).
    /// </summary>
    public static class PcoipKeyboardStateMapper
    {
        public static NativeKeyboardState MapFrom(IntPtr keyboardState)
        {
            return Marshal.PtrToStructure<NativeKeyboardState>(keyboardState);
        }

        public static LockKeyStates MapFrom(NativeKeyboardState keyboardState)
        {
            var locks = keyboardState.locks;
            return new LockKeyStates((locks & 1) != 0, (locks & 2) != 0, (locks & 4) != 0, (locks & 8) != 0);
        }
    }
}
