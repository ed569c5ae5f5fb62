/*
 * Keeps three views of the same windows: the ordered list, a map from each window to the local
 * screen it covers, and an array snapshot that protocol threads read. Both setup methods set the
 * session flags, build or keep the windows and then connect. CloseInSession chooses between
 * auto-reconnect and teardown, and both paths stop the adapter before releasing its resources.
 * While a rebuild or teardown runs, _isChangingWindows stops the window closes it causes from
 * ending the session again. The index-based methods pass protocol requests to the window at that
 * position, and the topology methods describe the windows' screens relative to the primary one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;
using WorkSpacesClient.Common.UseCases.MenuUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.WindowManager
{
    /// <summary>
    /// Runs a session's windows: one per allowed screen in full screen (up to the protocol's
    /// maximum), one on the primary screen otherwise. It starts the protocol's connection once
    /// the windows exist, rebuilds them when the mode or the screens change, resumes dropped
    /// sessions when allowed and tears everything down when the session ends.
    /// The subclass creates the platform windows and implements IWindowManager.
    /// </summary>
    public abstract class WindowManagerBase<TWindow> where TWindow : class, ISessionWindow
    {
        protected readonly IStateManager _stateManager;
        protected readonly IInSessionRouter _inSessionRouter;
        protected readonly DisconnectEvent _disconnectEvent;
        protected readonly ProtocolManager _protocolManager;
        protected readonly ISettingsInteractor _settingsInteractor;
        protected readonly InSessionInteractor _inSessionInteractor;

        /// <summary>
        /// Position in this list is the display index used by the protocol's index-based calls and
        /// by CleanupWindowResources. The subclass adds to it in CreateSessionWindow.
        /// </summary>
        protected readonly List<TWindow> _sessionWindows = new List<TWindow>();
        protected TopologyChangedHandler _topologyChangedHandler;
        protected ISessionFactory _sessionFactory;

        /// <summary>
        /// Filled only in CreateSessionWindows and cleared with the list. Every window in
        /// _sessionWindows needs an entry, because GetProtocolTopologies looks each one up.
        /// </summary>
        private readonly Dictionary<TWindow, LocalScreen> _windowScreens = new Dictionary<TWindow, LocalScreen>();
        /// <summary>
        /// The layout last passed to RealignWindowOrderBasedOnRetrievedTopologies. It is cleared
        /// when the windows close, so GetBoundingRectangle uses the local layout until a new one
        /// arrives.
        /// </summary>
        private List<Topology> _desktopTopologies;
        // RefreshScreen comes from a protocol thread, so window lookups read this copy.
        private volatile TWindow[] _windowsSnapshot = new TWindow[0];
        /// <summary>
        /// Lets ReleaseSessionAdapters run CleanupSessionAdapters only once per setup, although
        /// both AutoReconnect and TearDownSession call it.
        /// </summary>
        private bool _hasSessionAdapters;
        /// <summary>
        /// True only inside WhileChangingWindows; CloseInSession returns early while it is set.
        /// </summary>
        private bool _isChangingWindows;
        /// <summary>
        /// Set by Exit and cleared only by SetupInSession. While it is set there is no
        /// auto-reconnect and no session-ended page, and a reported StreamingStopped also sets
        /// Closing.
        /// </summary>
        private bool _isExiting;

        protected WindowManagerBase(IStateManager stateManager, IInSessionRouter inSessionRouter, DisconnectEvent disconnectEvent,
            ProtocolManager protocolManager, IDialogService dialogService, ISettingsInteractor settingsInteractor,
            MenuInteractor menuInteractor, ISessionManager sessionManager, InSessionInteractor inSessionInteractor)
        {
            _stateManager = stateManager;
            _inSessionRouter = inSessionRouter;
            _disconnectEvent = disconnectEvent;
            _protocolManager = protocolManager;
            _settingsInteractor = settingsInteractor;
            _inSessionInteractor = inSessionInteractor;
        }

        /// <summary>
        /// Set by both setup methods and cleared at the end of TearDownSession's guarded block.
        /// EnterFullScreenMode, Exit and CloseInSession return early while it is false.
        /// </summary>
        private bool IsInSession => _stateManager.WorkspaceAppStates[WorkspaceAppState.InSession];

        public abstract void ExecuteOnMainThread(Action action);

        public abstract List<LocalScreen> GetScreens();

        /// <summary>
        /// Creates and shows one window at the position and adds it to _sessionWindows, or
        /// creates none when no more are allowed.
        /// </summary>
        protected abstract void CreateSessionWindow(WindowPosition windowPosition);

        /// <summary>
        /// Hands the current session handlers to the open windows (after an auto-reconnect).
        /// </summary>
        protected abstract void updateSessionWindow();

        /// <summary>
        /// The session windows are up: the main window steps aside.
        /// </summary>
        protected abstract void OnInSessionWindowShown();

        /// <summary>
        /// Releases the session's input handlers; runs once per setup.
        /// </summary>
        protected virtual void CleanupSessionAdapters()
        {
            _topologyChangedHandler = null;
        }

        public void SetSessionFactory(ISessionFactory sessionFactory)
        {
            _sessionFactory = sessionFactory;
        }

        /// <summary>
        /// The state flags are set before the windows are built and the connection starts. A
        /// connect failure then reaches CloseInSession with InSession already true, so it is torn
        /// down instead of ignored.
        /// </summary>
        protected void SetupInSession(TopologyChangedHandler topologyChangedHandler)
        {
            Log.Info("Setting up the session windows");
            _topologyChangedHandler = topologyChangedHandler;
            _hasSessionAdapters = true;
            _isExiting = false;
            _inSessionInteractor.SessionResumed();
            _stateManager.UpdateState(WorkspaceAppState.StreamingStopped, false);
            _stateManager.UpdateState(WorkspaceAppState.InSession, true);

            CreateSessionWindows(_settingsInteractor.IsWindowFullScreen);
            ConnectProtocol();
        }

        /// <summary>
        /// The windows of the dropped session stay; they get the new handlers and the new
        /// adapter connects.
        /// </summary>
        protected void SetupInSessionForAutoReconnect(TopologyChangedHandler topologyChangedHandler)
        {
            Log.Info("Setting up the session windows for auto-reconnect");
            _topologyChangedHandler = topologyChangedHandler;
            _hasSessionAdapters = true;
            _stateManager.UpdateState(WorkspaceAppState.StreamingStopped, false);
            _stateManager.UpdateState(WorkspaceAppState.InSession, true);

            // AutoReconnect does not close the windows, so normally they are still here and only
            // get the new handlers. An empty list gets a fresh set in the saved mode.
            if (_sessionWindows.Count == 0)
            {
                CreateSessionWindows(_settingsInteractor.IsWindowFullScreen);
            }
            else
            {
                updateSessionWindow();
            }

            ConnectProtocol();
        }

        /// <summary>
        /// Rebuilds the session windows in the given mode and sends the new layout.
        /// </summary>
        protected void EnterFullScreenMode(bool isFullScreen)
        {
            // Outside a session only the saved setting changes, through ToggleFullScreenMode; the
            // next setup builds the windows in that mode.
            if (!IsInSession)
            {
                return;
            }

            Log.Info(isFullScreen ? "Entering full screen" : "Leaving full screen");
            // The close and rebuild run under the guard, so the closing windows do not end the
            // session. The host then gets the new layout through TopologyChanged(true).
            WhileChangingWindows(() =>
            {
                CloseSessionWindows();
                CreateSessionWindows(isFullScreen);
            });
            _topologyChangedHandler?.TopologyChanged(true);
        }

        /// <summary>
        /// Saves the opposite of the current mode and applies it to an open session.
        /// </summary>
        protected void ToggleFullScreenMode()
        {
            var isFullScreen = !_settingsInteractor.IsWindowFullScreen;
            // Saved before it is applied, so the choice holds for the next session even when none
            // is open now.
            _settingsInteractor.SaveIsWindowFullScreen(isFullScreen);
            EnterFullScreenMode(isFullScreen);
        }

        public bool Exit()
        {
            var protocol = _protocolManager.Protocol;
            // With no session or no adapter there is nothing to end, and true lets the exit go
            // ahead at once.
            if (!IsInSession || protocol == null)
            {
                return true;
            }

            Log.Info("Ending the session to exit");
            // Set before the teardown so that no disconnect reported during it reconnects or
            // navigates. It also makes the StreamingStopped that the adapter's ShutDown reports
            // mark Closing through UpdateAppState.
            _isExiting = true;
            TearDownSession(DisconnectReason.ConnectionClosed);
            // False means the adapter needs streaming to stop before termination, and it has not
            // stopped yet.
            return protocol.SafeTerminateAfterExit || _stateManager.WorkspaceAppStates[WorkspaceAppState.StreamingStopped];
        }

        public void UpdateAppState(WorkspaceAppState state, bool isSet)
        {
            _stateManager.UpdateState(state, isSet);
            // The end of streaming marks the client as closing only during an exit.
            if (state == WorkspaceAppState.StreamingStopped && isSet && _isExiting)
            {
                _stateManager.UpdateState(WorkspaceAppState.Closing, true);
            }
        }

        public void CloseInSession(DisconnectReason reason, string detail)
        {
            // Windows closed by a teardown or a rebuild (and the adapter being stopped) must not
            // end the session again.
            if (_isChangingWindows || !IsInSession)
            {
                return;
            }

            Log.Info($"Session ended: {reason} ({detail})");
            // Null when there is no adapter or the adapter offers no resumable state;
            // ShouldAutoReconnect receives it as it is.
            var reconnectState = _protocolManager.Protocol?.GetAutoReconnectState();
            if (!_isExiting && _sessionFactory != null && _inSessionInteractor.ShouldAutoReconnect(reconnectState, reason))
            {
                AutoReconnect(reconnectState);
                return;
            }

            // TearDownSession raises the disconnect event itself. The session-ended page is only
            // shown when the user is not exiting.
            TearDownSession(reason);
            if (!_isExiting)
            {
                _inSessionRouter.NavigateToSessionEndedUseCase(reason);
            }
        }

        public void BeginReconnectSession()
        {
            // Walks _sessionWindows directly, so it belongs on the main thread; the adapter queues
            // it through ExecuteOnMainThread.
            foreach (var window in _sessionWindows)
            {
                window.ShowReconnecting(true);
            }
        }

        public void EndReconnectSession()
        {
            _inSessionInteractor.SessionResumed();
            foreach (var window in _sessionWindows)
            {
                window.ShowReconnecting(false);
            }
        }

        public List<Topology> GetProtocolTopologies()
        {
            // Example: the primary screen at (1920,0,1920,1080) and another at (0,0,1920,1080)
            // give origin (1920,0) and areas (0,0,1920,1080) and (-1920,0,1920,1080), in window
            // order.
            var screens = _sessionWindows.Select(w => _windowScreens[w]).ToList();
            if (screens.Count == 0)
            {
                return new List<Topology>();
            }

            // The primary screen's corner is the origin when one of the windows covers it;
            // otherwise the first window's screen is.
            var origin = (screens.FirstOrDefault(s => s.IsPrimary) ?? screens[0]).Bounds.Location;
            var topologies = screens.Select(s => new Topology
            {
                ScreenArea = new Rectangle(s.Bounds.X - origin.X, s.Bounds.Y - origin.Y, s.Bounds.Width, s.Bounds.Height),
                Rotation = s.Rotation
            }).ToList();
            // Without a topology adapter the list is returned unadjusted, and the Highlander
            // adapter also returns it unchanged.
            return _protocolManager.TopologyAdapter?.AdjustScreenLocationsBasedOnProtocol(topologies) ?? topologies;
        }

        /// <summary>
        /// Puts the windows in the order of the desktop's topologies: each goes to the window
        /// whose display sits at the same place; windows left over keep their order at the end.
        /// </summary>
        public void RealignWindowOrderBasedOnRetrievedTopologies(List<Topology> topologies)
        {
            // Stored first so that GetBoundingRectangle uses the desktop's layout from now on.
            _desktopTopologies = topologies;
            var sent = GetProtocolTopologies();
            var windows = _sessionWindows.ToList();
            var ordered = new List<TWindow>();
            foreach (var topology in topologies)
            {
                // Window i matches when the i-th sent area starts where this topology starts.
                // ordered.Contains skips windows already taken, so two topologies at one location
                // go to different windows. Example: sent [(0,0),(-1920,0)] and topologies
                // [(-1920,0),(0,0)] give [w1,w0]. When the list passed in is the one
                // GetProtocolTopologies returned, the order stays the same.
                var match = windows.Where((w, i) => i < sent.Count && sent[i].ScreenArea.Location == topology.ScreenArea.Location)
                    .FirstOrDefault(w => !ordered.Contains(w));
                if (match != null)
                {
                    ordered.Add(match);
                }
            }

            _sessionWindows.Clear();
            // Unmatched windows follow in their old order. The snapshot is republished so
            // protocol-thread lookups see the new indices.
            _sessionWindows.AddRange(ordered.Concat(windows.Except(ordered)));
            _windowsSnapshot = _sessionWindows.ToArray();
        }

        public Rectangle GetBoundingRectangle()
        {
            // Example: (0,0,1920,1080) and (-1920,0,1920,1080) unite to (-1920,0,3840,1080). With
            // no areas the result is Rectangle.Empty.
            var areas = (_desktopTopologies ?? GetProtocolTopologies()).Select(t => t.ScreenArea).ToList();
            return areas.Count == 0 ? Rectangle.Empty : areas.Aggregate(Rectangle.Union);
        }

        public int GetInsessionWindowCount()
        {
            return _sessionWindows.Count;
        }

        public void UpdateWindowViewSize(int index, Rectangle screenArea)
        {
            // These index methods do nothing for an index with no window, and GetImageBuffer
            // returns IntPtr.Zero.
            WindowAt(index)?.UpdateWindowViewSize(screenArea);
        }

        public void SetAgentPerceivedWindowDimension(int index, Rectangle screenArea)
        {
            WindowAt(index)?.SetAgentPerceivedWindowDimension(screenArea);
        }

        public void ResetImageSource(int index)
        {
            WindowAt(index)?.ResetImageSource();
        }

        public IntPtr GetImageBuffer(int index)
        {
            return WindowAt(index)?.GetImageBuffer() ?? IntPtr.Zero;
        }

        public void RefreshScreen(int displayId, Rectangle dirtyRectangle)
        {
            WindowAt(displayId)?.RefreshScreen(dirtyRectangle);
        }

        private TWindow WindowAt(int index)
        {
            // The field is read once, so the bounds check and the indexing use the same array even
            // if a rebuild replaces it in between.
            var windows = _windowsSnapshot;
            if (index < 0 || index >= windows.Length)
            {
                Log.Debug($"No session window at {index}");
                return null;
            }

            return windows[index];
        }

        private void CreateSessionWindows(bool isFullScreen)
        {
            var screens = GetScreens();
            // In windowed mode the sort puts a primary screen first and Take(1) keeps one. That is
            // the first listed screen if none is primary, and nothing if there are no screens.
            var targets = isFullScreen ? screens : screens.OrderByDescending(s => s.IsPrimary).Take(1).ToList();
            // With no settings adapter the cap is 0, so no window is made and the warning is
            // logged; the Highlander adapter allows 4.
            var maxScreens = _protocolManager.SettingsAdapter?.MaxNumberOfScreens ?? 0;
            foreach (var screen in targets)
            {
                // Windows already in the list count toward the cap.
                if (_sessionWindows.Count >= maxScreens)
                {
                    break;
                }

                // The subclass may add no window, so a screen is mapped only when the count grew.
                // The new window is the entry at the old count.
                var count = _sessionWindows.Count;
                CreateSessionWindow(new WindowPosition(screen, isFullScreen));
                if (_sessionWindows.Count > count)
                {
                    _windowScreens[_sessionWindows[count]] = screen;
                }
            }

            // Published once all windows are in place, so protocol threads never see a half-built
            // set.
            _windowsSnapshot = _sessionWindows.ToArray();
            if (_sessionWindows.Count > 0)
            {
                OnInSessionWindowShown();
            }
            else
            {
                Log.Warning("No session window could be created");
            }
        }

        private void CloseSessionWindows()
        {
            // Runs while the list still holds the windows, because it goes by their positions. It
            // also runs before Close, so the protocol lets go of each buffer before its window
            // does.
            CleanupWindowResources();
            foreach (var window in _sessionWindows)
            {
                window.Close();
            }

            _sessionWindows.Clear();
            // Emptied together with the list, so protocol-thread lookups find no closed window.
            _windowsSnapshot = new TWindow[0];
            _windowScreens.Clear();
            // The desktop's layout described the closed windows.
            _desktopTopologies = null;
        }

        private void WhileChangingWindows(Action change)
        {
            _isChangingWindows = true;
            try
            {
                // The finally block clears the flag even when the change throws.
                change();
            }
            finally
            {
                _isChangingWindows = false;
            }
        }

        private void ConnectProtocol()
        {
            try
            {
                // A failure to connect ends the session through CloseInSession, and
                // ShouldAutoReconnect can still choose to reconnect there.
                _protocolManager.Connect();
            }
            catch (Exception e)
            {
                Log.Error("Unable to start the session's connection", e);
                CloseInSession(DisconnectReason.Other, e.Message);
            }
        }

        private void ReleaseSessionAdapters()
        {
            // Returns when a second release comes after the same setup, as with a teardown
            // following a failed reconnect.
            if (!_hasSessionAdapters)
            {
                return;
            }

            _hasSessionAdapters = false;
            CleanupSessionAdapters();
        }

        /// <summary>
        /// The protocol stops drawing into the windows' image buffers.
        /// </summary>
        private void CleanupWindowResources()
        {
            for (var i = 0; i < _sessionWindows.Count; i++)
            {
                // Indices are positions in _sessionWindows, the same display ids the protocol was
                // given.
                _protocolManager.TopologyAdapter?.CleanupResourcesForWindow(i);
            }
        }

        private static void StopProtocol(IProtocolAdapter protocol)
        {
            // Set first, so the adapter ignores the disconnect it reports for this call.
            protocol.ShuttingDown = true;
            protocol.DisconnectSession();
        }

        /// <summary>
        /// The dropped adapter goes; the windows stay and show that the session is reconnecting
        /// until the new adapter reports it streams again.
        /// </summary>
        private void AutoReconnect(AutoReconnectState reconnectState)
        {
            // The windows stay and show reconnecting. StopProtocol sets ShuttingDown first, so the
            // old adapter's disconnect report does not call CloseInSession again. Its buffers and
            // handlers are released before it is shut down and cleared.
            BeginReconnectSession();
            var protocol = _protocolManager.Protocol;
            StopProtocol(protocol);
            CleanupWindowResources();
            ReleaseSessionAdapters();
            protocol.ShutDown();
            _protocolManager.ClearProtocol();
            try
            {
                // If building the new session throws, the session ends through CloseInSession,
                // which can decide again whether to reconnect. Handlers already released here are
                // not released twice.
                _sessionFactory.ConstructHighlanderSessionForAutoReconnect(reconnectState.Resource);
            }
            catch (Exception e)
            {
                Log.Error("Auto-reconnect failed", e);
                CloseInSession(DisconnectReason.DCNetworkConnectionLost, e.Message);
            }
        }

        private void TearDownSession(DisconnectReason reason)
        {
            var protocol = _protocolManager.Protocol;
            // The adapter is stopped before the windows close, so its callbacks no longer act on
            // them. ShutDown comes after the windows are gone; the Highlander adapter reports
            // StreamingStopped there. InSession is cleared last, still under the guard.
            WhileChangingWindows(() =>
            {
                if (protocol != null)
                {
                    StopProtocol(protocol);
                }

                CloseSessionWindows();
                ReleaseSessionAdapters();
                if (protocol != null)
                {
                    protocol.ShutDown();
                    _protocolManager.ClearProtocol();
                }

                _stateManager.UpdateState(WorkspaceAppState.InSession, false);
            });
            // Raised after InSession is false, so a CloseInSession set off by a listener returns
            // early.
            _disconnectEvent.RaiseDisconnected(reason);
        }
    }
}
