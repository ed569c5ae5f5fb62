/*
 * Keyboard contracts: one handler reacts to WPF key events and sends virtual keys or scan codes,
 * and a disposable extension adds key resyncing and setting the key-down state.
 */
using System;
using System.Windows.Forms;
using System.Windows.Input;

namespace WorkSpacesClient.Windows.InSession.Keyboard
{
    public interface IWindowsKeyboardEventHandler
    {
        void KeyChanged(System.Windows.Input.KeyEventArgs e);
        void SendVirtualKey(Keys key, bool isDown = true);
        void SendScanCode(uint scanCode, bool isDown, bool isExtended);
    }
    public interface IWindowsKeyboardSyncHandler : IWindowsKeyboardEventHandler, IDisposable
    {
        void ReSyncKeys();
        void SetKeyDownState(Keys key, bool isDown);
    }
}
