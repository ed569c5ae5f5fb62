using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Input;

namespace WorkSpacesClient.Windows.InSession.Keyboard
{
    /// <summary>
    /// Scan codes (set 1) of virtual keys. The keys whose place does not depend on the keyboard
    /// layout (control, lock, navigation, function and keypad keys) come from the table, where
    /// 0x100 marks an extended key; character keys are asked of the current layout.
    /// </summary>
    public static class KeyboardMap
    {
        private const int Extended = 0x100;

        private static readonly Dictionary<int, int> ScanCodes = new Dictionary<int, int>
        {
            { 0x08, 0x0E }, { 0x09, 0x0F }, { 0x0D, 0x1C }, { 0x10, 0x2A }, { 0x11, 0x1D }, { 0x12, 0x38 },
            { 0x14, 0x3A }, { 0x15, 0x70 }, { 0x1B, 0x01 }, { 0x20, 0x39 }, { 0x21, 0x149 }, { 0x22, 0x151 },
            { 0x23, 0x14F }, { 0x24, 0x147 }, { 0x25, 0x14B }, { 0x26, 0x148 }, { 0x27, 0x14D }, { 0x28, 0x150 },
            { 0x2C, 0x137 }, { 0x2D, 0x152 }, { 0x2E, 0x153 }, { 0x5B, 0x15B }, { 0x5C, 0x15C }, { 0x5D, 0x15D },
            { 0x60, 0x52 }, { 0x61, 0x4F }, { 0x62, 0x50 }, { 0x63, 0x51 }, { 0x64, 0x4B }, { 0x65, 0x4C },
            { 0x66, 0x4D }, { 0x67, 0x47 }, { 0x68, 0x48 }, { 0x69, 0x49 }, { 0x6A, 0x37 }, { 0x6B, 0x4E },
            { 0x6D, 0x4A }, { 0x6E, 0x53 }, { 0x6F, 0x135 }, { 0x70, 0x3B }, { 0x71, 0x3C }, { 0x72, 0x3D },
            { 0x73, 0x3E }, { 0x74, 0x3F }, { 0x75, 0x40 }, { 0x76, 0x41 }, { 0x77, 0x42 }, { 0x78, 0x43 },
            { 0x79, 0x44 }, { 0x7A, 0x57 }, { 0x7B, 0x58 }, { 0x90, 0x145 }, { 0x91, 0x46 }, { 0xA0, 0x2A },
            { 0xA1, 0x36 }, { 0xA2, 0x1D }, { 0xA3, 0x11D }, { 0xA4, 0x38 }, { 0xA5, 0x138 }
        };

        public static uint MapKeyToScanCode(Key key)
        {
            return MapVirtualKeyToScanCode(KeyInterop.VirtualKeyFromKey(key));
        }

        public static bool IsExtended(Key key)
        {
            return IsExtendedVirtualKey(KeyInterop.VirtualKeyFromKey(key));
        }

        /// <summary>
        /// 0 when the key has no scan code.
        /// </summary>
        public static uint MapVirtualKeyToScanCode(int virtualKey)
        {
            return ScanCodes.TryGetValue(virtualKey, out var code)
                ? (uint)(code & 0xFF)
                : MapVirtualKey((uint)virtualKey, 0); // MAPVK_VK_TO_VSC
        }

        public static bool IsExtendedVirtualKey(int virtualKey)
        {
            return ScanCodes.TryGetValue(virtualKey, out var code) && (code & Extended) != 0;
        }

        /// <summary>
        /// The virtual key of a scan code; the generic Shift, Ctrl and Alt give way to their
        /// left and right keys. 0 when the layout has none.
        /// </summary>
        public static int MapScanCodeToVirtualKey(uint scanCode, bool isExtended)
        {
            var code = (int)scanCode | (isExtended ? Extended : 0);
            var known = ScanCodes.Where(p => p.Value == code).Select(p => p.Key).DefaultIfEmpty(0).Max();
            return known != 0 ? known : (int)MapVirtualKey(scanCode | (isExtended ? 0xE000u : 0), 3); // MAPVK_VSC_TO_VK_EX
        }

        /// <summary>
        /// The key an event is about, as a virtual key (Keys.None for none).
        /// </summary>
        public static Keys VirtualKeyOf(System.Windows.Input.KeyEventArgs e)
        {
            var key = e.Key == Key.System ? e.SystemKey
                : e.Key == Key.ImeProcessed ? e.ImeProcessedKey
                : e.Key == Key.DeadCharProcessed ? e.DeadCharProcessedKey
                : e.Key;
            return (Keys)KeyInterop.VirtualKeyFromKey(key);
        }

        [DllImport("user32.dll")]
        private static extern uint MapVirtualKey(uint uCode, uint uMapType);
    }
}
