/*
 * Drives WindowManagerBase through RecordingWindowManager, a subclass whose windows are plain
 * records, and uses RecordingAdapter as a protocol adapter that logs each call it gets. Session
 * builds them the way a session starts: it saves the full-screen choice to a fresh settings file,
 * builds the manager on its own StateManager, ProtocolManager and DisconnectEvent, and registers
 * itself as session factory and in-session router. It then connects the adapter through Setup.
 * Each test acts on the manager and reads back the adapter's Calls and Requested lists, the
 * recorded windows, and the reasons and resources handed to Session.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.InSession.Plugins;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;
using WorkSpacesClient.Common.UseCases.MenuUseCase;
using WorkSpacesClient.Common.UseCases.MenuUseCase.MenuActions;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Common.WindowManager;
using Xunit;

namespace WorkSpacesClient.Tests.InSession
{
    public class WindowManagerTests
    {
        internal static readonly LocalScreen Primary = new LocalScreen(new Rectangle(0, 0, 1920, 1080), 1, true, ScreenRotation.Landscape);
        /// <summary>
        /// Left ends at x = 0, where Primary begins, so the two screens sit side by side; it is
        /// shorter than Primary (1024 against 1080).
        /// </summary>
        internal static readonly LocalScreen Left = new LocalScreen(new Rectangle(-1280, 0, 1280, 1024), 0, false, ScreenRotation.Landscape);
        private static readonly LocalScreen Right = new LocalScreen(new Rectangle(1920, 0, 1080, 1920), 2, false, ScreenRotation.Portrait);

        [Fact]
        public void SetupOpensOneWindowPerAllowedScreenThenConnects()
        {
            var full = new Session(true, 2, null, Primary, Left, Right);
            // The adapter allows two screens and three are listed, so Right gets no window.
            Assert.Equal(new[] { Primary, Left }, full.Manager.Windows.Select(w => w.Position.Screen));
            // A full-screen window takes its screen's bounds exactly.
            Assert.Equal(Primary.Bounds, full.Manager.Windows[0].Position.Position);
            // Two windows are shown, but the hook for hiding the main window runs only once.
            Assert.Equal(1, full.Manager.MainWindowHidden);
            // Setup initializes the adapter but does not request a topology.
            Assert.Equal(new[] { "Initialize" }, full.Adapter.Calls);
            Assert.True(full.State.WorkspaceAppStates[WorkspaceAppState.InSession]);

            var windowed = new Session(false, 4, null, Left, Primary);
            // A windowed session opens a single window with an empty rectangle. It goes on the
            // primary screen even though Left is listed first.
            Assert.True(windowed.Manager.Windows.Single().Position.Position.IsEmpty);
            Assert.Equal(Primary, windowed.Manager.Windows[0].Position.Screen);
        }

        [Fact]
        public void ToggleFullScreenSavesTheSettingAndRebuildsTheWindows()
        {
            var session = new Session(false, 4, null, Primary, Left);
            var windowed = session.Manager.Windows.Single();

            ((IToggleFullScreenMenuAction)session.Manager).ToggleFullScreenMode();

            // A new interactor on the same file reads the toggled value, so the toggle was written
            // to disk and not just kept in memory.
            Assert.True(new SettingsInteractor(session.SettingsFile).IsWindowFullScreen);
            // The windowed window is closed, not reused; the two full-screen windows are new.
            Assert.True(windowed.Closed);
            Assert.Equal(2, session.Manager.Windows.Count(w => w.Position.IsFullScreen));
            // One cleanup for the single old window at index 0, then one topology request for the
            // new layout.
            Assert.Equal(new[] { "Initialize", "Cleanup 0", "RequestTopology" }, session.Adapter.Calls);
        }

        [Fact]
        public void DisconnectCleansUpAndRoutesToSessionEnded()
        {
            var session = new Session(true, 4, null, Primary, Left);
            var windows = session.Manager.Windows.ToList();
            var raised = new List<DisconnectReason>();
            session.Disconnect.Disconnected += (s, reason) => raised.Add(reason);

            session.Manager.CloseInSession(DisconnectReason.DCHostClosed, "closed");
            // The second close is ignored: the calls, the reasons and the cleanup count below each
            // show one pass.
            session.Manager.CloseInSession(DisconnectReason.DCHostClosed, "again");

            // Order of teardown: the shutting-down flag, the disconnect, a cleanup for each window
            // index, then ShutDown.
            Assert.Equal(new[] { "Initialize", "ShuttingDown", "DisconnectSession", "Cleanup 0", "Cleanup 1", "ShutDown" }, session.Adapter.Calls);
            Assert.All(windows, w => Assert.True(w.Closed));
            Assert.Empty(session.Manager.Windows);
            Assert.Equal(1, session.Manager.AdaptersCleaned);
            Assert.False(session.State.WorkspaceAppStates[WorkspaceAppState.InSession]);
            Assert.Equal(new[] { DisconnectReason.DCHostClosed }, session.Reasons);
            Assert.Equal(new[] { DisconnectReason.DCHostClosed }, raised);

            // Initialize throws here. Setup then leaves no windows and routes to session ended
            // with Other instead of letting the exception escape.
            var failed = new Session(true, 4, new RecordingAdapter { FailToConnect = true }, Primary);
            Assert.Empty(failed.Manager.Windows);
            Assert.Equal(new[] { DisconnectReason.Other }, failed.Reasons);
        }

        [Fact]
        public void AScreenChangeSendsTheNewTopologyAndTheHostsOrderIsKept()
        {
            var session = new Session(true, 4, null, Primary);
            session.Manager.Screens = new List<LocalScreen> { Primary, Left };

            // In a full-screen session this sends exactly one topology, listing the screens as
            // Manager.Screens orders them.
            session.Manager.ScreensChanged();

            var sent = session.Adapter.Requested.Single();
            Assert.Equal(new[] { Primary.Bounds, Left.Bounds }, sent.Select(t => t.ScreenArea));
            // Reversing the sent list stands for a host that orders the screens differently. The
            // windows are then reordered to follow the host.
            sent.Reverse();
            session.Manager.RealignWindowOrderBasedOnRetrievedTopologies(sent);
            Assert.Equal(new[] { Left, Primary }, session.Manager.Windows.Select(w => w.Position.Screen));
            // The windows span from x = -1280 to 1920, a width of 3200, and are as tall as the
            // taller screen, 1080.
            Assert.Equal(new Rectangle(-1280, 0, 3200, 1080), session.Manager.GetBoundingRectangle());
        }

        [Fact]
        public void ExitWaitsForTheProtocolToStopWhenItMustThenSetsClosing()
        {
            // With SafeTerminateAfterExit false, Exit has to wait for the protocol to stop.
            var session = new Session(true, 4, new RecordingAdapter { SafeTerminateAfterExit = false }, Primary);

            // The windows are gone at once, but nothing is routed and Closing stays unset until
            // streaming stops.
            Assert.False(session.Manager.Exit());
            Assert.Empty(session.Manager.Windows);
            Assert.Empty(session.Reasons);
            Assert.False(session.State.WorkspaceAppStates[WorkspaceAppState.Closing]);

            // Reporting StreamingStopped sets Closing, after which Exit goes through.
            session.Manager.UpdateAppState(WorkspaceAppState.StreamingStopped, true);
            Assert.True(session.State.WorkspaceAppStates[WorkspaceAppState.Closing]);
            Assert.True(session.Manager.Exit());
        }

        [Fact]
        public void ANetworkDropReconnectsInTheSameWindowsUntilTheAttemptsRunOut()
        {
            // One state is shared by all the adapters here. After the first drop is reconnected, a
            // second drop in the same session ends it.
            var state = new AutoReconnectState(new PreparedHighlanderResource(), 1);
            var loggedOff = new Session(true, 4, new RecordingAdapter { ReconnectState = state }, Primary);
            // A logoff ends the session even though a reconnect state is on offer; only a lost
            // network connection takes the reconnect path.
            loggedOff.Manager.CloseInSession(DisconnectReason.DCUserLogoff, "logged off");
            Assert.Equal(new[] { DisconnectReason.DCUserLogoff }, loggedOff.Reasons);

            var first = new RecordingAdapter { ReconnectState = state };
            var session = new Session(true, 4, first, Primary);
            var window = session.Manager.Windows.Single();
            // Must be set before the drop: ConstructHighlanderSessionForAutoReconnect connects
            // Next, and a null Next would throw inside Connect.
            session.Next = new RecordingAdapter { ReconnectState = state };

            session.Manager.CloseInSession(DisconnectReason.DCNetworkConnectionLost, "dropped");

            // The factory is handed the resource held in the reconnect state.
            Assert.Equal(new[] { state.Resource }, session.Resources);
            // The dropped adapter is torn down completely, exactly as in an ordinary disconnect.
            Assert.Equal(new[] { "Initialize", "ShuttingDown", "DisconnectSession", "Cleanup 0", "ShutDown" }, first.Calls);
            Assert.Equal(new[] { "Initialize" }, session.Next.Calls);
            // The window survives the reconnect and is updated once instead of being rebuilt, and
            // it shows its reconnecting state.
            Assert.Same(window, session.Manager.Windows.Single());
            Assert.True(window.Reconnecting);
            Assert.Equal(1, session.Manager.WindowUpdates);
            Assert.Empty(session.Reasons);

            // The second drop closes the window and routes to session ended with the network
            // reason.
            session.Manager.CloseInSession(DisconnectReason.DCNetworkConnectionLost, "dropped again");
            Assert.True(window.Closed);
            Assert.Equal(new[] { DisconnectReason.DCNetworkConnectionLost }, session.Reasons);
        }

        // A session started the way the Windows session factory starts one.
        internal class Session : ISessionFactory, IInSessionRouter
        {
            public readonly StateManager State = new StateManager();
            public readonly ProtocolManager Protocols = new ProtocolManager();
            public readonly List<DisconnectReason> Reasons = new List<DisconnectReason>();
            public readonly DisconnectEvent Disconnect = new DisconnectEvent();
            /// <summary>
            /// Each Session gets its own settings file in a new random folder, so tests never read
            /// each other's settings.
            /// </summary>
            public readonly string SettingsFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "s.json");
            public readonly RecordingWindowManager Manager;
            public readonly RecordingAdapter Adapter;
            public readonly List<PreparedHighlanderResource> Resources = new List<PreparedHighlanderResource>();
            /// <summary>
            /// The adapter used for the next auto-reconnect. The shared Adapter field keeps the
            /// first one.
            /// </summary>
            public RecordingAdapter Next;

            public Session(bool fullScreen, int maxScreens, RecordingAdapter adapter, params LocalScreen[] screens)
            {
                var settings = new SettingsInteractor(SettingsFile);
                // Saved before the manager is built, so setup reads the chosen mode.
                settings.SaveIsWindowFullScreen(fullScreen);
                Manager = new RecordingWindowManager(this, settings) { Screens = screens.ToList() };
                Manager.SetSessionFactory(this);
                Adapter = adapter ?? new RecordingAdapter();
                // Set before Connect, because setup limits the number of windows to this count.
                Adapter.MaxNumberOfScreens = maxScreens;
                Connect(Adapter, false);
            }

            public void NavigateToSessionEndedUseCase(DisconnectReason reason) => Reasons.Add(reason);

            public void ConstructHighlanderSessionForAutoReconnect(PreparedHighlanderResource resource)
            {
                Resources.Add(resource);
                Connect(Next, true);
            }

            private void Connect(RecordingAdapter adapter, bool forReconnect)
            {
                // Set first: RequestTopology calls back into the manager for its topologies.
                adapter.Manager = Manager;
                Protocols.SetProtocol(adapter);
                // Builds a new handler for each adapter. A reconnect goes through
                // SetupInSessionForAutoReconnect, which keeps the existing windows.
                Manager.Setup(new TopologyChangedHandler(Manager, adapter), forReconnect);
            }
        }
    }

    internal class RecordingWindow : ISessionWindow
    {
        public RecordingWindow(WindowPosition position) => Position = position;
        public WindowPosition Position { get; }
        public bool Closed { get; private set; }
        public bool Reconnecting { get; private set; }
        public void UpdateWindowViewSize(Rectangle area) { }
        public void SetAgentPerceivedWindowDimension(Rectangle area) { }
        public void ResetImageSource() { }
        public IntPtr GetImageBuffer() => IntPtr.Zero;
        public void RefreshScreen(Rectangle area) { }
        public void ShowReconnecting(bool on) => Reconnecting = on;
        public void Close() => Closed = true;
    }

    internal class RecordingWindowManager : WindowManagerBase<RecordingWindow>, IWindowManager
    {
        public RecordingWindowManager(WindowManagerTests.Session session, ISettingsInteractor settings)
            : base(session.State, session, session.Disconnect, session.Protocols, null, settings, new MenuInteractor(session.State), new SessionManager(), new InSessionInteractor())
        {
        }

        public List<LocalScreen> Screens { get; set; }
        /// <summary>
        /// The base class's own list, so the tests see exactly the windows the base adds and
        /// removes.
        /// </summary>
        public List<RecordingWindow> Windows => _sessionWindows;
        public int MainWindowHidden { get; private set; }
        public int AdaptersCleaned { get; private set; }
        public int WindowUpdates { get; private set; }

        /// <summary>
        /// Runs inline, which keeps every step of a test synchronous on its own thread.
        /// </summary>
        public override void ExecuteOnMainThread(Action action) => action();
        public override List<LocalScreen> GetScreens() => Screens;
        protected override void CreateSessionWindow(WindowPosition position) => _sessionWindows.Add(new RecordingWindow(position));
        protected override void updateSessionWindow() => WindowUpdates++;
        protected override void OnInSessionWindowShown() => MainWindowHidden++;

        protected override void CleanupSessionAdapters()
        {
            AdaptersCleaned++;
            // Counts the call and still runs the base, whose per-window cleanup calls reach the
            // adapter's log.
            base.CleanupSessionAdapters();
        }

        public void Setup(TopologyChangedHandler handler, bool forReconnect)
        {
            if (forReconnect) SetupInSessionForAutoReconnect(handler); else SetupInSession(handler);
        }

        // What the Windows manager does when the screens change in a full-screen session.
        public void ScreensChanged() => EnterFullScreenMode(true);
        public void SendCtrlAltDelete() { }
        /// <summary>
        /// Explicit implementation that forwards to the base method; tests cast to the interface to
        /// reach it.
        /// </summary>
        void IToggleFullScreenMenuAction.ToggleFullScreenMode() => ToggleFullScreenMode();
    }

    internal class RecordingAdapter : IProtocolAdapter, IProtocolSettingsAdapter, ISetupProtocolAdapter, ITopologyUpdateProtocolAdapter
    {
        public readonly List<string> Calls = new List<string>();
        public readonly List<List<Topology>> Requested = new List<List<Topology>>();
        public IWindowManager Manager;
        public bool FailToConnect;
        public AutoReconnectState ReconnectState;
        public string Name => "Recording";
        public IAVPlugin AVPlugin => null;
        /// <summary>
        /// Setter only: every assignment is logged, whatever its value.
        /// </summary>
        public bool ShuttingDown { set => Calls.Add("ShuttingDown"); }
        public bool SafeTerminateAfterExit { get; set; } = true;
        public int MaxNumberOfScreens { get; set; }
        public void DisconnectSession() => Calls.Add("DisconnectSession");
        public void ShutDown() => Calls.Add("ShutDown");
        public AutoReconnectState GetAutoReconnectState() => ReconnectState;
        /// <summary>
        /// Leaves the topology unchanged, so the tests compare screen bounds directly.
        /// </summary>
        public List<Topology> AdjustScreenLocationsBasedOnProtocol(List<Topology> t) => t;
        public void CleanupResourcesForWindow(int index) => Calls.Add($"Cleanup {index}");

        public void Initialize()
        {
            Calls.Add("Initialize");
            // Logs before throwing, so a failed connection still shows Initialize in Calls.
            if (FailToConnect) throw new InvalidOperationException("no route to the desktop");
        }

        public void RequestTopology()
        {
            Calls.Add("RequestTopology");
            // Keeps a copy of each topology sent. Manager must be set beforehand, which Connect
            // ensures.
            Requested.Add(Manager.GetProtocolTopologies());
        }
    }
}
