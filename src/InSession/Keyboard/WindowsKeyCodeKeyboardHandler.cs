using System.Windows.Forms;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;

namespace WorkSpacesClient.Windows.InSession.Keyboard
{
    /// <summary>
    /// Sends keys to the desktop as virtual-key codes.
    /// </summary>
    public class WindowsKeyCodeKeyboardHandler : IWindowsKeyboardEventHandler
    {
        private readonly IKeyboardEventProtocolAdapter _protocolAdapter;

        public WindowsKeyCodeKeyboardHandler(IKeyboardEventProtocolAdapter protocolAdapter)
        {
            _protocolAdapter = protocolAdapter;
        }

        public void KeyChanged(System.Windows.Input.KeyEventArgs e)
        {
            SendVirtualKey(KeyboardMap.VirtualKeyOf(e), e.IsDown);
        }

        public void SendVirtualKey(Keys key, bool isDown = true)
        {
            var virtualKey = (int)(key & Keys.KeyCode);
            if (virtualKey == 0)
            {
                return;
            }

            if (isDown)
            {
                _protocolAdapter.VirtualKeyCodeDown(virtualKey);
            }
            else
            {
                _protocolAdapter.VirtualKeyCodeUp(virtualKey);
            }
        }

        public void SendScanCode(uint scanCode, bool isDown, bool isExtended)
        {
            SendVirtualKey((Keys)KeyboardMap.MapScanCodeToVirtualKey(scanCode, isExtended), isDown);
        }
    }
}
