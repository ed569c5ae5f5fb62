/*
 * Builds the in-session object graph for a remote desktop connection over either the Highlander or
 * the Pcoip protocol adapter. Each construct method resolves an adapter from the Autofac scope and
 * optionally gives it a resource. It attaches a metrics tracker and registers the adapter with the
 * protocol manager. It then creates keyboard, mouse, topology and keyboard-blocker handlers around
 * that adapter and hands them to the WPF window manager. The four Highlander entry points share
 * one private setup path, while the Pcoip method repeats the same steps inline.
 */
using Autofac;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Windows.InSession.Highlander;
using WorkSpacesClient.Windows.InSession.Keyboard;
using WorkSpacesClient.Windows.InSession.Mouse;
using WorkSpacesClient.Windows.InSession.Pcoip;
using WorkSpacesClient.Windows.WindowManager;
using Log = WorkSpacesClient.Common.Infrastructure.Diagnostics.Log;

namespace WorkSpacesClient.Windows.InSession
{
    public class WindowsSessionFactory : ISessionFactory
    {
        /// <summary>
        /// The adapters are resolved from this scope inside each construct call instead of being
        /// injected, so the container is asked at the moment a session is built.
        /// </summary>
        private readonly ILifetimeScope _lifetimeScope;
        private readonly IWpfWindowManager _windowManager;
        private readonly ProtocolManager _protocolManager;
        private readonly IMainThread _mainThread;
        /// <summary>
        /// The same focus event instance goes to both the keyboard sync handler and the keyboard
        /// blocker of every session this factory builds.
        /// </summary>
        private readonly FocusEvent _focusEvent;

        public WindowsSessionFactory(
            ILifetimeScope lifetimeScope,
            IWpfWindowManager windowManager,
            ProtocolManager protocolManager,
            IMainThread mainThread,
            FocusEvent focusEvent
        )
        {
            _lifetimeScope = lifetimeScope;
            _windowManager = windowManager;
            _protocolManager = protocolManager;
            _mainThread = mainThread;
            _focusEvent = focusEvent;
            // Registers this factory with the window manager during construction, so building the
            // factory already changes window-manager state and leaves the two objects referencing
            // each other.
            _windowManager.SetSessionFactory(this);
        }

        public void ConstructHighlanderSession(PreparedHighlanderResource resource)
        {
            Log.Debug("Construct Highlander Session started.");

            // The using block times only adapter resolution and handler setup; each overload uses
            // its own marker label, so the measurements stay separable.
            using (new PerformanceMarker("Highlander_ConstructSession_Resource"))
            {
                var protocolAdapter = _lifetimeScope.Resolve<WindowsHighlanderProtocolAdapter>();

                // The resource is set before the shared setup runs, so the adapter already holds
                // it when the metrics tracker and protocol manager receive it.
                protocolAdapter.SetResource(resource);

                CreateHandlersAndSetupInSession(protocolAdapter, false);
            }

            Log.Debug("Construct Highlander Session succeeded.");
        }
        /// <summary>
        /// Identical to the prepared-resource overload except that it passes true, which routes the
        /// handlers to the window manager's auto-reconnect setup instead of the normal one.
        /// </summary>
        public void ConstructHighlanderSessionForAutoReconnect(PreparedHighlanderResource resource)
        {
            Log.Debug("Construct Highlander Session for auto-reconnect started.");

            using (new PerformanceMarker("Highlander_ConstructSession_Resource_For_AutoReconnect"))
            {
                var protocolAdapter = _lifetimeScope.Resolve<WindowsHighlanderProtocolAdapter>();

                protocolAdapter.SetResource(resource);

                CreateHandlersAndSetupInSession(protocolAdapter, true);
            }

            Log.Debug("Construct Highlander Session for auto-reconnect succeeded.");
        }

        /// <summary>
        /// Same flow as the prepared-resource overload, but it passes a resource summary to
        /// SetResource.
        /// </summary>
        public void ConstructHighlanderSession(HighlanderResourceSummary resource)
        {
            Log.Debug("Construct Highlander Session started.");

            using (new PerformanceMarker("Highlander_ConstructSession_Summary"))
            {
                var protocolAdapter = _lifetimeScope.Resolve<WindowsHighlanderProtocolAdapter>();

                protocolAdapter.SetResource(resource);

                CreateHandlersAndSetupInSession(protocolAdapter, false);
            }

            Log.Debug("Construct Highlander Session succeeded.");
        }

        /// <summary>
        /// No resource is set here, so the adapter is used in whatever state it has when resolved.
        /// </summary>
        public void ConstructHighlanderSession()
        {
            Log.Debug("Construct Highlander Session started.");

            using (new PerformanceMarker("Highlander_ConstructSession"))
            {
                var protocolAdapter = _lifetimeScope.Resolve<WindowsHighlanderProtocolAdapter>();

                CreateHandlersAndSetupInSession(protocolAdapter, false);
            }

            Log.Debug("Construct Highlander Session succeeded.");
        }

        /// <summary>
        /// The order matters: the tracker is attached first, then the adapter becomes the current
        /// protocol, and only then are handlers built on it and passed to the window manager.
        /// </summary>
        private void CreateHandlersAndSetupInSession(
            WindowsHighlanderProtocolAdapter protocolAdapter,
            bool autoReconnectScenario
        )
        {
            SetupInSessionMetricsTracker(protocolAdapter);

            _protocolManager.SetProtocol(protocolAdapter);

            // Highlander sessions use the key-code keyboard handler, while the Pcoip path uses the
            // scan-code handler; everything else in the keyboard wiring is the same.
            IWindowsKeyboardSyncHandler keyboardHandler = new WindowsKeyboardSyncHandler(
                new WindowsKeyCodeKeyboardHandler(protocolAdapter),
                protocolAdapter,
                _mainThread,
                _focusEvent,
                _windowManager);

            WindowsMouseEventHandler mouseEventHandler = new WindowsMouseEventHandler(protocolAdapter);

            TopologyChangedHandler topologyChangedHandler = new TopologyChangedHandler(_windowManager, protocolAdapter);

            // The blocker wraps the same keyboard sync handler instance that is passed to the
            // window manager, so both act on one keyboard state.
            WindowsKeyboardBlocker winRuntimeKeyboardBlocker = new WindowsKeyboardBlocker(
                keyboardHandler,
                _focusEvent
            );

            // The flag only selects which window-manager method receives the four handlers; the
            // handlers are built the same way in both cases.
            if (autoReconnectScenario)
            {
                _windowManager.SetupInsessionForAutoReconnect(
                    keyboardHandler,
                    mouseEventHandler,
                    topologyChangedHandler,
                    winRuntimeKeyboardBlocker);
            }
            else
            {
                _windowManager.SetupInSession(
                    keyboardHandler,
                    mouseEventHandler,
                    topologyChangedHandler,
                    winRuntimeKeyboardBlocker);
            }
        }

        /// <summary>
        /// Links the tracker and adapter in both directions: the tracker is given the adapter, and
        /// the adapter is given the tracker.
        /// </summary>
        private void SetupInSessionMetricsTracker(WindowsHighlanderProtocolAdapter protocolAdapter)
        {
            var metricsTracker = new InSessionMetricTracker();
            metricsTracker.SetAdapter(protocolAdapter);
            protocolAdapter.SetMetricsTracker(metricsTracker);
        }

        /// <summary>
        /// Repeats the Highlander setup inline for the Pcoip adapter, including the two-way metrics
        /// tracker link, with a scan-code keyboard handler.
        /// </summary>
        public void ConstructPcoipSession(PreparedResource resource)
        {
            Log.Debug("Construct Pcoip Session started.");

            using (new PerformanceMarker("ConstructPcoipSession"))
            {
                var protocolAdapter = _lifetimeScope.Resolve<WindowsPcoipProtocolAdapter>();

                protocolAdapter.SetResource(resource);

                var metricsTracker = new InSessionMetricTracker();
                metricsTracker.SetAdapter(protocolAdapter);
                protocolAdapter.SetMetricsTracker(metricsTracker);

                _protocolManager.SetProtocol(protocolAdapter);

                IWindowsKeyboardSyncHandler keyboardHandler = new WindowsKeyboardSyncHandler(
                    new WindowsScanCodeKeyboardHandler(protocolAdapter),
                    protocolAdapter,
                    _mainThread,
                    _focusEvent,
                    _windowManager);

                WindowsMouseEventHandler mouseEventHandler = new WindowsMouseEventHandler(protocolAdapter);

                TopologyChangedHandler topologyChangedHandler = new TopologyChangedHandler(
                    _windowManager, protocolAdapter);

                WindowsKeyboardBlocker winRuntimeKeyboardBlocker = new WindowsKeyboardBlocker(
                    keyboardHandler, _focusEvent);

                // The Pcoip path has no auto-reconnect variant and always calls the normal
                // in-session setup.
                _windowManager.SetupInSession(
                    keyboardHandler, mouseEventHandler, topologyChangedHandler, winRuntimeKeyboardBlocker);
            }

            Log.Debug("Construct Pcoip Session succeeded.");
        }
    }
}
