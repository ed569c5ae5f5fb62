using System.Windows.Forms;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;

namespace WorkSpacesClient.Windows.InSession.Keyboard
{
    /// <summary>
    /// Sends keys to the desktop as scan codes.
    /// </summary>
    public class WindowsScanCodeKeyboardHandler : IWindowsKeyboardEventHandler
    {
        private readonly IKeyboardEventProtocolAdapter _protocolAdapter;

        public WindowsScanCodeKeyboardHandler(IKeyboardEventProtocolAdapter protocolAdapter)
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
            SendScanCode(KeyboardMap.MapVirtualKeyToScanCode(virtualKey), isDown, KeyboardMap.IsExtendedVirtualKey(virtualKey));
        }

        public void SendScanCode(uint scanCode, bool isDown, bool isExtended)
        {
            if (scanCode == 0)
            {
                return;
            }

            if (isDown)
            {
                _protocolAdapter.ScanCodeDown(scanCode, isExtended);
            }
            else
            {
                _protocolAdapter.ScanCodeUp(scanCode, isExtended);
            }
        }
    }
}
