using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.InSession.Highlander;
using WorkSpacesClient.Common.InSession.Plugins;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;
using WorkSpacesClient.Common.Services.Metrics;
using WorkSpacesClient.Windows.InSession.Keyboard;
using WorkSpacesClient.Windows.WindowManager;

namespace WorkSpacesClient.Windows.InSession.Highlander
{
    /// <summary>
    /// Bridges the session UI to the Highlander streaming client: connects to the resource's host,
    /// sends key codes, pointer and display layout, draws the host's frames into the session
    /// windows, loads the channel plugins the host's policies switch on and reports statistics.
    /// The client calls back on its own threads, so window work goes through ExecuteOnMainThread.
    /// An adapter serves one connection.
    /// </summary>
    public class WindowsHighlanderProtocolAdapter : IProtocolAdapter, IKeyboardEventProtocolAdapter, IMouseEventProtocolAdapter, IProtocolSettingsAdapter,
        ISetupProtocolAdapter, ITopologyUpdateProtocolAdapter, IKeyboardLockKeySyncAdapter, ISessionMetricsAdapter
    {
        // Attempts to resume a dropped session before the session-ended page shows.
        private const int MaxAutoReconnectAttempts = 3;

        private readonly IWpfWindowManager _windowManager;
        private readonly HighlanderPluginLoader _pluginLoader;
        private readonly HostConnectedEvent _hostConnectedEvent;
        // Kept in fields: the client holds only pointers to them.
        private readonly CsCallback_session_state _stateCallback;
        private readonly CsCallback_session_keyboard_locks _locksCallback;
        private readonly CsCallback_session_frame _frameCallback;
        private PreparedHighlanderResource _resource;
        private HighlanderResourceSummary _summary;
        private IInSessionMetricTracker _metricTracker;
        private Action<LockKeyStates> _lockKeyStatesUpdated;
        private volatile bool _isConnected;
        private volatile bool _isShuttingDown;
        private bool _isReconnecting;
        private bool _streamingSuccess;
        private int _isDisconnected;

        public WindowsHighlanderProtocolAdapter(IWpfWindowManager windowManager, HighlanderPluginLoader pluginLoader, HostConnectedEvent hostConnectedEvent)
        {
            _windowManager = windowManager;
            _pluginLoader = pluginLoader;
            _hostConnectedEvent = hostConnectedEvent;
            _stateCallback = OnSessionState;
            _locksCallback = OnKeyboardLocks;
            _frameCallback = OnFrame;
        }

        public string Name => nameof(Protocols.WSP);

        public IAVPlugin AVPlugin => _pluginLoader.AvailablePlugins.OfType<IAVPlugin>().FirstOrDefault();

        public bool ShuttingDown { set => _isShuttingDown = value; }

        public bool SafeTerminateAfterExit => true;

        public int MaxNumberOfScreens => 4;

        public void SetResource(PreparedHighlanderResource resource)
        {
            _resource = resource;
        }

        public void SetResource(HighlanderResourceSummary resource)
        {
            _summary = resource;
        }

        public void SetMetricsTracker(IInSessionMetricTracker metricTracker)
        {
            _metricTracker = metricTracker;
        }

        /// <summary>
        /// A smart-card desktop needs its plugin on the control channel before the host asks for
        /// the certificate, so it is loaded before the connection.
        /// </summary>
        public void Initialize()
        {
            if (_resource?.SmartCardPin != null)
            {
                _pluginLoader.LoadSmartCardPlugin();
            }

            var host = _resource?.Host ?? _summary?.Host;
            var port = _resource?.Port ?? _summary?.Port ?? 0;
            Log.Info($"Connecting to {host}:{port}");
            HighlanderClientWrapper.session_connect(host, port, _resource?.SessionId, _resource?.AuthToken, _stateCallback, _locksCallback, IntPtr.Zero);
            _metricTracker?.Start();
        }

        public void DisconnectSession()
        {
            if (Interlocked.Exchange(ref _isDisconnected, 1) != 0)
            {
                return;
            }

            _isConnected = false;
            _lockKeyStatesUpdated = null;
            _metricTracker?.Stop();
            HighlanderClientWrapper.session_disconnect();
        }

        /// <summary>
        /// The plugins are released once the client is done with them.
        /// </summary>
        public void ShutDown()
        {
            _pluginLoader.CleanUpPlugins();
            _windowManager.UpdateAppState(WorkspaceAppState.StreamingStopped, true);
        }

        /// <summary>
        /// Only a session from the broker can be resumed: the connection-test form's cannot.
        /// </summary>
        public AutoReconnectState GetAutoReconnectState()
        {
            return _resource == null ? null : new AutoReconnectState(_resource, MaxAutoReconnectAttempts);
        }

        /// <summary>
        /// The host takes the local layout as it is: each window gets a buffer of its display's
        /// size, then the layout goes out. Runs on the main thread, once connected.
        /// </summary>
        public void RequestTopology()
        {
            if (!_isConnected)
            {
                return;
            }

            var topologies = _windowManager.GetProtocolTopologies();
            _windowManager.RealignWindowOrderBasedOnRetrievedTopologies(topologies);
            for (var index = 0; index < topologies.Count && index < _windowManager.GetInsessionWindowCount(); index++)
            {
                var area = topologies[index].ScreenArea;
                _windowManager.UpdateWindowViewSize(index, area);
                _windowManager.SetAgentPerceivedWindowDimension(index, area);
                _windowManager.ResetImageSource(index);
                HighlanderClientWrapper.session_display_set(index, _windowManager.GetImageBuffer(index), area.Width, area.Height, _frameCallback, IntPtr.Zero);
            }

            HighlanderClientWrapper.session_layout_request(topologies
                .SelectMany(t => new[] { t.ScreenArea.X, t.ScreenArea.Y, t.ScreenArea.Width, t.ScreenArea.Height }).ToArray());
        }

        public List<Topology> AdjustScreenLocationsBasedOnProtocol(List<Topology> topologies)
        {
            return topologies;
        }

        public void CleanupResourcesForWindow(int index)
        {
            HighlanderClientWrapper.session_display_set(index, IntPtr.Zero, 0, 0, null, IntPtr.Zero);
        }

        public void VirtualKeyCodeDown(int keycode)
        {
            HighlanderClientWrapper.session_key_send(keycode, true);
        }

        public void VirtualKeyCodeUp(int keycode)
        {
            HighlanderClientWrapper.session_key_send(keycode, false);
        }

        /// <summary>
        /// The host takes key codes, so scan codes are sent as the key they stand for.
        /// </summary>
        public void ScanCodeDown(uint scancode, bool isExtended)
        {
            VirtualKeyCodeDown(KeyboardMap.MapScanCodeToVirtualKey(scancode, isExtended));
        }

        public void ScanCodeUp(uint scancode, bool isExtended)
        {
            VirtualKeyCodeUp(KeyboardMap.MapScanCodeToVirtualKey(scancode, isExtended));
        }

        public void UnicodeDown(char unicodeCharacter)
        {
            HighlanderClientWrapper.session_unicode_send(unicodeCharacter, true);
        }

        public void UnicodeUp(char unicodeCharacter)
        {
            HighlanderClientWrapper.session_unicode_send(unicodeCharacter, false);
        }

        public bool SetKeyboardLanguage(string language)
        {
            return true;
        }

        public void SendMouseEvent(int x, int y, Rectangle agentPerceivedRect, MouseAdapter.MouseButtonPressedState mouseButtonPressedState, MouseAdapter.MouseButtonChanged buttonChanged)
        {
            var buttons = (mouseButtonPressedState.LeftPressed ? 1u : 0) | (mouseButtonPressedState.MiddlePressed ? 2u : 0)
                | (mouseButtonPressedState.RightPressed ? 4u : 0);
            HighlanderClientWrapper.session_mouse_send(agentPerceivedRect.X + x, agentPerceivedRect.Y + y, mouseButtonPressedState.MouseWheelChangedY, buttons);
        }

        public void SendMouseMoveEvent(int x, int y, Rectangle agentPerceivedRect, MouseAdapter.MouseButtonPressedState mouseButtonPressedState)
        {
            SendMouseEvent(x, y, agentPerceivedRect, mouseButtonPressedState, MouseAdapter.MouseButtonChanged.NoChange);
        }

        /// <summary>
        /// A press and a release toggle each lock key that differs.
        /// </summary>
        public void SyncLockKeys(LockKeyStates newLockKeyStates, LockKeyStates existingLockKeyStates)
        {
            if (newLockKeyStates == null || existingLockKeyStates == null)
            {
                return;
            }

            var toggles = new[]
            {
                (newLockKeyStates.CapsLock != existingLockKeyStates.CapsLock, Keys.CapsLock),
                (newLockKeyStates.NumLock != existingLockKeyStates.NumLock, Keys.NumLock),
                (newLockKeyStates.ScrollLock != existingLockKeyStates.ScrollLock, Keys.Scroll),
                (newLockKeyStates.Kana != existingLockKeyStates.Kana, Keys.KanaMode)
            };
            foreach (var (_, key) in toggles.Where(t => t.Item1))
            {
                VirtualKeyCodeDown((int)key);
                VirtualKeyCodeUp((int)key);
            }
        }

        public void SetKeyboardStateUpdatedCallback(Action<LockKeyStates> action)
        {
            _lockKeyStatesUpdated = action;
        }

        public bool IsSsigCompleted(out long latency)
        {
            return Stat(HighlanderClientWrapper.STAT_SSIG_COMPLETED, out latency);
        }

        public bool IsStreaming(out long latency)
        {
            return Stat(HighlanderClientWrapper.STAT_STREAMING, out latency);
        }

        public long RoundTripTimeLatency()
        {
            return Stat(HighlanderClientWrapper.STAT_ROUND_TRIP_TIME, out var latency) ? latency : 0;
        }

        private static bool Stat(int stat, out long value)
        {
            var isKnown = HighlanderClientWrapper.session_stat_get(stat, out var reported);
            value = isKnown ? reported : 0;
            return isKnown;
        }

        private void OnSessionState(int state, int cause, IntPtr userArg)
        {
            if (_isShuttingDown)
            {
                return;
            }

            Log.Debug($"Highlander session state {state}, cause {cause}");
            _isConnected = state == HighlanderClientWrapper.SESSION_CONNECTED;
            if (state == HighlanderClientWrapper.SESSION_DISCONNECTED)
            {
                _windowManager.ExecuteOnMainThread(() => _windowManager.CloseInSession(ToDisconnectReason(cause), $"cause {cause}"));
            }
            else if (state == HighlanderClientWrapper.SESSION_RECONNECTING && !_isReconnecting)
            {
                _isReconnecting = true;
                _windowManager.ExecuteOnMainThread(_windowManager.BeginReconnectSession);
            }
            else if (state == HighlanderClientWrapper.SESSION_CONNECTED)
            {
                _pluginLoader.LoadPluginsWithPolicies(HighlanderClientWrapper.session_policies_get());
                _windowManager.ExecuteOnMainThread(() =>
                {
                    if (_isReconnecting)
                    {
                        _isReconnecting = false;
                        _windowManager.EndReconnectSession();
                    }

                    // The window manager answers with the layout (RequestTopology).
                    _hostConnectedEvent.RaiseHostConnected();
                });
            }
        }

        private void OnKeyboardLocks(uint locks, IntPtr userArg)
        {
            _lockKeyStatesUpdated?.Invoke(new LockKeyStates((locks & 1) != 0, (locks & 2) != 0, (locks & 4) != 0, (locks & 8) != 0));
        }

        private void OnFrame(int display, int x, int y, int width, int height, IntPtr userArg)
        {
            if (!_isConnected)
            {
                return;
            }

            if (!_streamingSuccess)
            {
                _streamingSuccess = true;
                Metric.Emit(Operation.StreamingSuccess, MetricResult.Success);
            }

            _windowManager.RefreshScreen(display, new Rectangle(x, y, width, height));
        }

        private static DisconnectReason ToDisconnectReason(int cause)
        {
            switch (cause)
            {
                case HighlanderClientWrapper.CAUSE_HOST_NOT_FOUND:
                    return DisconnectReason.DCNetworkHostAddressNotFound;
                case HighlanderClientWrapper.CAUSE_CONNECTION_REFUSED:
                    return DisconnectReason.DCNetworkConnectionRefused;
                case HighlanderClientWrapper.CAUSE_CONNECTION_LOST:
                    return DisconnectReason.DCNetworkConnectionLost;
                case HighlanderClientWrapper.CAUSE_HOST_CLOSED:
                    return DisconnectReason.DCHostClosed;
                case HighlanderClientWrapper.CAUSE_USER_LOGGED_OFF:
                    return DisconnectReason.DCUserLoggedOff;
                default:
                    return DisconnectReason.Other;
            }
        }
    }
}
