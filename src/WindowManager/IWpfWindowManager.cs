/*
 * Extends the general window manager contract with WPF operations for ordering windows by display
 * topology, changing the cursor, and wiring keyboard, mouse, topology and keyboard-blocking
 * handlers into a session.
 */
namespace WorkSpacesClient.Windows.WindowManager
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Forms;

    using WorkSpacesClient.Common;
    using WorkSpacesClient.Common.InSession;
    using WorkSpacesClient.Common.Protocol;
    using WorkSpacesClient.Common.Services;
    using WorkSpacesClient.Common.UseCases;
    using WorkSpacesClient.Windows.InSession.Keyboard;
    using WorkSpacesClient.Windows.InSession.Mouse;
    using WorkSpacesClient.Windows.UI.Injection;
    using WorkSpacesClient.Windows.UI.VMView;
    using WorkSpacesClient.Windows.Utils;
    using WorkSpacesClient.Windows.UseCases.HealthCheckUseCase;
    using WorkSpacesClient.Windows.UseCases;
    using Autofac;
    using WorkSpacesClient.Windows.UI;

    public interface IWpfWindowManager : IWindowManager
    {
        /// <summary>
        /// Takes the retrieved list of Topology values from which the window order is realigned.
        /// </summary>
        void RealignWindowOrderBasedOnRetrievedTopologies(List<Topology> topologies);
        /// <summary>
        /// The parameter is a Windows Forms cursor rather than a WPF one.
        /// </summary>
        void UpdateCursor(System.Windows.Forms.Cursor cursor);

        void SetupInSession(
            IWindowsKeyboardSyncHandler keyboardHandler,
            WindowsMouseEventHandler mouseEventHandler,
            TopologyChangedHandler topologyChangedHandler,
            WindowsKeyboardBlocker keyboardBlocker);
        /// <summary>
        /// Has the same four parameters as SetupInSession, so callers pass the same handler set for
        /// auto-reconnect.
        /// </summary>
        void SetupInsessionForAutoReconnect(IWindowsKeyboardSyncHandler keyboardHandler,
                                            WindowsMouseEventHandler mouseEventHandler,
                                            TopologyChangedHandler topologyChangedHandler,
                                            WindowsKeyboardBlocker keyboardBlocker);
        void HandleWindowActivated();

    }
}
