using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;
using WorkSpacesClient.Windows.WindowManager;

namespace WorkSpacesClient.Windows.InSession.Keyboard
{
    /// <summary>
    /// Passes the session windows' keys to the protocol's handler and keeps the desktop in step
    /// with this keyboard: keys still held when the session loses the focus are released on the
    /// desktop, and the lock keys (Caps, Num, Scroll, Kana) are set to the local state whenever
    /// the session gains the focus or the desktop reports a different one.
    /// </summary>
    public class WindowsKeyboardSyncHandler : IWindowsKeyboardSyncHandler
    {
        private readonly IWindowsKeyboardEventHandler _keyboardHandler;
        private readonly IKeyboardLockKeySyncAdapter _lockKeySyncAdapter;
        private readonly IMainThread _mainThread;
        private readonly FocusEvent _focusEvent;
        private readonly HashSet<Keys> _keysDown = new HashSet<Keys>();
        private LockKeyStates _desktopLockKeyStates;

        // The window manager is not needed: the focus event and the main thread cover its part.
        public WindowsKeyboardSyncHandler(IWindowsKeyboardEventHandler keyboardHandler, IKeyboardLockKeySyncAdapter lockKeySyncAdapter,
            IMainThread mainThread, FocusEvent focusEvent, IWpfWindowManager windowManager)
        {
            _keyboardHandler = keyboardHandler;
            _lockKeySyncAdapter = lockKeySyncAdapter;
            _mainThread = mainThread;
            _focusEvent = focusEvent;
            _focusEvent.FocusChanged += OnFocusChanged;
            _lockKeySyncAdapter.SetKeyboardStateUpdatedCallback(OnDesktopLockKeyStates);
        }

        public void KeyChanged(System.Windows.Input.KeyEventArgs e)
        {
            SetKeyDownState(KeyboardMap.VirtualKeyOf(e), e.IsDown);
            _keyboardHandler.KeyChanged(e);
        }

        public void SendVirtualKey(Keys key, bool isDown = true)
        {
            SetKeyDownState(key, isDown);
            _keyboardHandler.SendVirtualKey(key, isDown);
        }

        public void SendScanCode(uint scanCode, bool isDown, bool isExtended) => _keyboardHandler.SendScanCode(scanCode, isDown, isExtended);

        public void SetKeyDownState(Keys key, bool isDown)
        {
            lock (_keysDown)
            {
                _ = isDown ? _keysDown.Add(key) : _keysDown.Remove(key);
            }
        }

        // Toggles on the desktop the lock keys that differ; nothing before the desktop reported its own.
        public void ReSyncKeys()
        {
            LockKeyStates local = null;
            _mainThread.Invoke(() => local = new LockKeyStates(System.Windows.Input.Keyboard.IsKeyToggled(Key.CapsLock),
                System.Windows.Input.Keyboard.IsKeyToggled(Key.NumLock), System.Windows.Input.Keyboard.IsKeyToggled(Key.Scroll),
                System.Windows.Input.Keyboard.IsKeyToggled(Key.KanaMode)));
            var desktop = _desktopLockKeyStates;
            if (desktop == null)
            {
                return;
            }

            _desktopLockKeyStates = local;
            _lockKeySyncAdapter.SyncLockKeys(local, desktop);
        }

        public void Dispose()
        {
            _focusEvent.FocusChanged -= OnFocusChanged;
            _lockKeySyncAdapter.SetKeyboardStateUpdatedCallback(null);
        }

        private void OnDesktopLockKeyStates(LockKeyStates states)
        {
            _desktopLockKeyStates = states;
            if (_focusEvent.IsSessionFocused)
            {
                ReSyncKeys();
            }
        }

        private void OnFocusChanged(object sender, bool isFocused)
        {
            if (isFocused)
            {
                ReSyncKeys();
                return;
            }

            List<Keys> held;
            lock (_keysDown)
            {
                held = _keysDown.ToList();
                _keysDown.Clear();
            }

            foreach (var key in held)
            {
                _keyboardHandler.SendVirtualKey(key, false);
            }
        }
    }
}
