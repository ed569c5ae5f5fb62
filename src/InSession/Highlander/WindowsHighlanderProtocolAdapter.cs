/*
 * Holds the callbacks it hands to the native client, the resource it connects to, and flags that
 * both the client's threads and the main thread read. Initialize connects, and the state callback
 * drives everything after that. On connect it loads plugins and raises host-connected, and on
 * reconnecting it tells the windows. On disconnect it maps the cause to a DisconnectReason and
 * asks the window manager to close the session. RequestTopology gives each window's buffer to the
 * client as a display and sends the layout, and the frame callback repaints the changed rectangle.
 * Setting ShuttingDown silences every later state report.
 */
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
using Client = HighlanderClientWrapper;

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
        /// <summary>
        /// Given to the window manager inside the AutoReconnectState.
        /// </summary>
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
        /// <summary>
        /// Written from client threads by the state callback and by DisconnectSession;
        /// RequestTopology and OnFrame do nothing while it is false.
        /// </summary>
        private volatile bool _isConnected;
        /// <summary>
        /// Set by the window manager before DisconnectSession and never cleared.
        /// </summary>
        private volatile bool _isShuttingDown;
        /// <summary>
        /// Set on a client thread and cleared in the main-thread action that follows a connect.
        /// </summary>
        private bool _isReconnecting;
        /// <summary>
        /// Makes the streaming-success metric fire only for the first frame drawn while connected.
        /// </summary>
        private bool _streamingSuccess;
        /// <summary>
        /// An int so Interlocked can flip it: 0 until the first DisconnectSession, then 1 for good.
        /// </summary>
        private int _isDisconnected;

        public WindowsHighlanderProtocolAdapter(IWpfWindowManager windowManager, HighlanderPluginLoader pluginLoader, HostConnectedEvent hostConnectedEvent)
        {
            _windowManager = windowManager;
            _pluginLoader = pluginLoader;
            _hostConnectedEvent = hostConnectedEvent;
            _stateCallback = OnSessionState;
            // Bits 1, 2, 4 and 8 of the client's mask become the four LockKeyStates arguments in
            // that order, so a mask of 5 sets the first and third.
            _locksCallback = (locks, userArg) => _lockKeyStatesUpdated?.Invoke(new LockKeyStates((locks & 1) != 0, (locks & 2) != 0, (locks & 4) != 0, (locks & 8) != 0));
            _frameCallback = OnFrame;
        }

        public string Name => nameof(Protocols.WSP);

        public IAVPlugin AVPlugin => _pluginLoader.AvailablePlugins.OfType<IAVPlugin>().FirstOrDefault();

        public HighlanderPluginLoader PluginLoader => _pluginLoader;

        public bool ShuttingDown { set => _isShuttingDown = value; }

        /// <summary>
        /// Makes the window manager's Exit return true for this adapter whatever the streaming
        /// state.
        /// </summary>
        public bool SafeTerminateAfterExit => true;

        /// <summary>
        /// Caps how many session windows CreateSessionWindows builds.
        /// </summary>
        public int MaxNumberOfScreens => 4;

        public void SetResource(PreparedHighlanderResource resource) => _resource = resource;

        public void SetResource(HighlanderResourceSummary resource) => _summary = resource;

        public void SetMetricsTracker(IInSessionMetricTracker metricTracker) => _metricTracker = metricTracker;

        // A smart-card desktop needs its plugin before the host asks for the certificate.
        public void Initialize()
        {
            if (_resource?.SmartCardPin != null)
            {
                _pluginLoader.LoadSmartCardPlugin();
            }

            // The prepared resource wins over the summary, and the port is 0 when neither has one.
            // The session id and token come only from the prepared resource, so they are null for
            // a summary-only connection.
            var host = _resource?.Host ?? _summary?.Host;
            var port = _resource?.Port ?? _summary?.Port ?? 0;
            Log.Info($"Connecting to {host}:{port}");
            // Only the state and lock callbacks go here; the frame callback is given per display
            // in RequestTopology.
            Client.session_connect(host, port, _resource?.SessionId, _resource?.AuthToken, _stateCallback, _locksCallback, IntPtr.Zero);
            _metricTracker?.Start();
        }

        public void DisconnectSession()
        {
            // Only the first call gets through, even when two threads call at once.
            if (Interlocked.Exchange(ref _isDisconnected, 1) != 0)
            {
                return;
            }

            _isConnected = false;
            // Lock updates stop before the window manager releases the handlers that receive them.
            _lockKeyStatesUpdated = null;
            _metricTracker?.Stop();
            Client.session_disconnect();
        }

        public void ShutDown()
        {
            _pluginLoader.CleanUpPlugins();
            // Reports that streaming stopped, which during an exit also marks the client closing.
            _windowManager.UpdateAppState(WorkspaceAppState.StreamingStopped, true);
        }

        // A session from the broker can be resumed; one from the connection-test form cannot.
        public AutoReconnectState GetAutoReconnectState() => _resource == null ? null : new AutoReconnectState(_resource, MaxAutoReconnectAttempts);

        // The host takes the local layout as it is: each window gets a buffer of its display's size.
        public void RequestTopology()
        {
            // The layout is only sent while connected.
            if (!_isConnected)
            {
                return;
            }

            var topologies = _windowManager.GetProtocolTopologies();
            // The list passed back is the one just built, so the windows keep their order.
            _windowManager.RealignWindowOrderBasedOnRetrievedTopologies(topologies);
            // For each display the image is replaced before its pointer is taken, so the client
            // draws into the fresh image of the new size. The perceived area is what mouse
            // positions are offset by.
            for (var i = 0; i < topologies.Count && i < _windowManager.GetInsessionWindowCount(); i++)
            {
                var area = topologies[i].ScreenArea;
                _windowManager.UpdateWindowViewSize(i, area);
                _windowManager.SetAgentPerceivedWindowDimension(i, area);
                _windowManager.ResetImageSource(i);
                Client.session_display_set(i, _windowManager.GetImageBuffer(i), area.Width, area.Height, _frameCallback, IntPtr.Zero);
            }

            // Four ints per display (X, Y, width, height), so two displays send eight.
            Client.session_layout_request(topologies.SelectMany(t => new[] { t.ScreenArea.X, t.ScreenArea.Y, t.ScreenArea.Width, t.ScreenArea.Height }).ToArray());
        }

        public List<Topology> AdjustScreenLocationsBasedOnProtocol(List<Topology> topologies) => topologies;

        /// <summary>
        /// A zero buffer and a null callback detach that display index from the client.
        /// </summary>
        public void CleanupResourcesForWindow(int index) => Client.session_display_set(index, IntPtr.Zero, 0, 0, null, IntPtr.Zero);

        public void VirtualKeyCodeDown(int keycode) => Client.session_key_send(keycode, true);

        public void VirtualKeyCodeUp(int keycode) => Client.session_key_send(keycode, false);

        // The host takes key codes: a scan code goes as the key it stands for.
        public void ScanCodeDown(uint scancode, bool isExtended) => VirtualKeyCodeDown(KeyboardMap.MapScanCodeToVirtualKey(scancode, isExtended));

        public void ScanCodeUp(uint scancode, bool isExtended) => VirtualKeyCodeUp(KeyboardMap.MapScanCodeToVirtualKey(scancode, isExtended));

        public void UnicodeDown(char unicodeCharacter) => Client.session_unicode_send(unicodeCharacter, true);

        public void UnicodeUp(char unicodeCharacter) => Client.session_unicode_send(unicodeCharacter, false);

        public bool SetKeyboardLanguage(string language) => true;

        public void SendMouseEvent(int x, int y, Rectangle agentPerceivedRect, MouseAdapter.MouseButtonPressedState mouseButtonPressedState, MouseAdapter.MouseButtonChanged buttonChanged)
        {
            var state = mouseButtonPressedState;
            // Left is 1, middle 2 and right 4, so left with right gives 5. A point (10,20) in a
            // window perceived at (1920,0) goes as (1930,20).
            var buttons = (state.LeftPressed ? 1u : 0) | (state.MiddlePressed ? 2u : 0) | (state.RightPressed ? 4u : 0);
            Client.session_mouse_send(agentPerceivedRect.X + x, agentPerceivedRect.Y + y, state.MouseWheelChangedY, buttons);
        }

        public void SendMouseMoveEvent(int x, int y, Rectangle agentPerceivedRect, MouseAdapter.MouseButtonPressedState mouseButtonPressedState) =>
            SendMouseEvent(x, y, agentPerceivedRect, mouseButtonPressedState, MouseAdapter.MouseButtonChanged.NoChange);

        public void SyncLockKeys(LockKeyStates newLockKeyStates, LockKeyStates existingLockKeyStates)
        {
            var (now, was) = (newLockKeyStates, existingLockKeyStates);
            // When either state is null nothing is sent. Each lock key that differs is pressed and
            // released once to toggle it on the host, and 0 marks an unchanged key, which the
            // filter drops.
            var toggles = now == null || was == null ? new Keys[0] : new[]
            {
                now.CapsLock != was.CapsLock ? Keys.CapsLock : 0, now.NumLock != was.NumLock ? Keys.NumLock : 0,
                now.ScrollLock != was.ScrollLock ? Keys.Scroll : 0, now.Kana != was.Kana ? Keys.KanaMode : 0
            };
            foreach (var key in toggles.Where(k => k != 0))
            {
                VirtualKeyCodeDown((int)key);
                VirtualKeyCodeUp((int)key);
            }
        }

        public void SetKeyboardStateUpdatedCallback(Action<LockKeyStates> action) => _lockKeyStatesUpdated = action;

        public bool IsSsigCompleted(out long latency) => Stat(Client.STAT_SSIG_COMPLETED, out latency);

        public bool IsStreaming(out long latency) => Stat(Client.STAT_STREAMING, out latency);

        /// <summary>
        /// 0 when the client does not report the value.
        /// </summary>
        public long RoundTripTimeLatency() => Stat(Client.STAT_ROUND_TRIP_TIME, out var latency) ? latency : 0;

        private static bool Stat(int stat, out long value)
        {
            // The value is zeroed when unknown, so callers never see the client's raw output.
            var isKnown = Client.session_stat_get(stat, out var reported);
            value = isKnown ? reported : 0;
            return isKnown;
        }

        private void OnSessionState(int state, int cause, IntPtr userArg)
        {
            // Once shutting down, every report is ignored, including the disconnect that
            // DisconnectSession causes, so it never reaches CloseInSession.
            if (_isShuttingDown)
            {
                return;
            }

            Log.Debug($"Highlander session state {state}, cause {cause}");
            // Any state other than connected clears the flag, which stops frames and layout
            // requests.
            _isConnected = state == Client.SESSION_CONNECTED;
            if (state == Client.SESSION_DISCONNECTED)
            {
                // Any cause not listed maps to Other.
                var reason = cause == Client.CAUSE_HOST_NOT_FOUND ? DisconnectReason.DCNetworkHostAddressNotFound
                    : cause == Client.CAUSE_CONNECTION_REFUSED ? DisconnectReason.DCNetworkConnectionRefused
                    : cause == Client.CAUSE_CONNECTION_LOST ? DisconnectReason.DCNetworkConnectionLost
                    : cause == Client.CAUSE_HOST_CLOSED ? DisconnectReason.DCHostClosed
                    : DisconnectReason.Other;
                // The main thread decides there whether to auto-reconnect or end the session.
                _windowManager.ExecuteOnMainThread(() => _windowManager.CloseInSession(reason, $"cause {cause}"));
            }
            else if (state == Client.SESSION_RECONNECTING && !_isReconnecting)
            {
                // Repeated reconnecting reports show the reconnecting state only once until the
                // next connect.
                _isReconnecting = true;
                _windowManager.ExecuteOnMainThread(_windowManager.BeginReconnectSession);
            }
            else if (state == Client.SESSION_CONNECTED)
            {
                // Runs on the client thread at every connect, before the main-thread work is
                // queued.
                _pluginLoader.LoadPluginsWithPolicies(Client.session_policies_get());
                _windowManager.ExecuteOnMainThread(() =>
                {
                    // After a reconnect the windows leave their reconnecting state before
                    // host-connected is raised.
                    if (_isReconnecting)
                    {
                        _isReconnecting = false;
                        _windowManager.EndReconnectSession();
                    }

                    _hostConnectedEvent.RaiseHostConnected();
                });
            }
        }

        private void OnFrame(int display, int x, int y, int width, int height, IntPtr userArg)
        {
            // Frames are dropped while not connected, and so after DisconnectSession.
            if (!_isConnected)
            {
                return;
            }

            if (!_streamingSuccess)
            {
                _streamingSuccess = true;
                Metric.Emit(Operation.StreamingSuccess, MetricResult.Success);
            }

            // Called on the client thread; the window manager looks the display index up in its
            // snapshot of window positions.
            _windowManager.RefreshScreen(display, new Rectangle(x, y, width, height));
        }
    }
}
