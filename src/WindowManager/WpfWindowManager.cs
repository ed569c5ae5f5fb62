/*
 * Runs the WPF side of the in-session window manager. SetupInSession or
 * SetupInsessionForAutoReconnect store the keyboard, mouse and blocker adapters, and
 * CleanupSessionAdapters disposes and clears them. The session windows created here receive those
 * adapters. A display-settings listener compares the current monitors with a stored snapshot and
 * re-enters full screen when the layout changes during a full-screen session. GetScreens reports
 * monitors with the primary one first, and ExecuteOnMainThread funnels work onto the WPF
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using Autofac;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.InSession.Highlander;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.UseCases.MenuUseCase;
using WorkSpacesClient.Common.UseCases.MenuUseCase.MenuActions;
using WorkSpacesClient.Common.WindowManager;
using WorkSpacesClient.Windows.Infrastructure.Dialog;
using WorkSpacesClient.Windows.InSession.Keyboard;
using WorkSpacesClient.Windows.InSession.Mouse;
using WorkSpacesClient.Windows.UseCases.MenuUseCase;
using Application = System.Windows.Application;
using FrameworkElement = System.Windows.FrameworkElement;
using RoutedEventArgs = System.Windows.RoutedEventArgs;
using Screen = System.Windows.Forms.Screen;
using SystemEvents = Microsoft.Win32.SystemEvents;
using GalaSoft.MvvmLight;
using System.Windows.Forms;
using CefSharp.Wpf;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Windows.InSession;
using WorkSpacesClient.Windows.Utils;

namespace WorkSpacesClient.Windows.WindowManager
{
    public class WpfWindowManager : WindowManagerBase<SessionWindow>, IWpfWindowManager
    {
        private readonly IMenuPresenterOutput _menuCoordinator;
        private readonly FocusEvent _focusEvent;
        private IWindowsKeyboardSyncHandler _keyboardHandler;
        private WindowsMouseEventHandler _mouseEventHandler;
        private WindowsKeyboardBlocker _keyboardBlocker;
        /// <summary>
        /// Monitor layout recorded at setup or at the last detected change. It is used to ignore
        /// display events that change neither the screen count nor any screen's bounds.
        /// </summary>
        private Screen[] _previousScreens;

        public WpfWindowManager(ISettingsInteractor settingsInteractor, IMenuPresenterOutput menuCoordinator, IStateManager stateManager
            , IInSessionRouter inSessionRouter, ISessionManager sessionManager, ProtocolManager protocolManager
            , MenuInteractor menuInteractor, FocusEvent focusEvent, DialogService dialogService
            , DisconnectEvent disconnectEvent,  WorkSpacesClient.Common.InSession.Highlander.HostConnectedEvent hostConnectedEvent, InSessionInteractor inSessionInteractor)
            : base(stateManager, inSessionRouter, disconnectEvent, protocolManager, dialogService, settingsInteractor, menuInteractor, sessionManager, inSessionInteractor)
        {
            _focusEvent = focusEvent;
            _menuCoordinator = menuCoordinator;

            // The topology handler exists only after setup, hence the null-conditional call.
            hostConnectedEvent.HostConnected += (sender, args) => { _topologyChangedHandler?.TopologyChanged(true); };

            SystemEvents.DisplaySettingsChanged += DisplaySettingsChanged;
        }
        private void DisplaySettingsChanged(object sender, EventArgs e)
        {
            // Bounds are compared index by index only when the counts match. A null snapshot or a
            // different count, for example going from 2 to 3 monitors, counts as a change without
            // further checks.
            if (_previousScreens != null && _previousScreens.Length == Screen.AllScreens.Length)
            {
                var screensChanged = false;
                for (var i = 0; i < Screen.AllScreens.Length; i++)
                {
                    if (_previousScreens[i].Bounds != Screen.AllScreens[i].Bounds)
                    {
                        screensChanged = true;
                        break;
                    }
                }
                if (screensChanged == false)
                {
                    return;
                }
            }
            // The new layout is recorded even outside a session, so the next event is compared
            // against it.
            _previousScreens = Screen.AllScreens;

            Log.Info("Screens changed");

            // Only a session that is in full screen is re-fitted; windowed sessions keep their
            // size.
            if (_stateManager.WorkspaceAppStates[WorkspaceAppState.InSession])
            {
                if (!_settingsInteractor.IsWindowFullScreen)
                {
                    return;
                }

                EnterFullScreenMode(true);
            }
        }
        
        public override void ExecuteOnMainThread(Action action)
        {
            // Invoke is synchronous: the caller waits until the action finishes. Exceptions are
            // logged here and not rethrown, so callers cannot see that the action failed.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    action();
                }
                catch (Exception exc)
                {
                    Log.Error(exc.Message + Environment.NewLine + exc.StackTrace);
                }
            }));
        }

        protected override void CleanupSessionAdapters()
        {
            // The keyboard handler and blocker are disposed, but the mouse handler is only
            // dropped. Both disposed fields must be non-null, so this relies on a setup call
            // having run first.
            _keyboardHandler.Dispose();
            _keyboardHandler = null;
            _mouseEventHandler = null;
            _keyboardBlocker.Dispose();
            _keyboardBlocker = null;

            base.CleanupSessionAdapters();
        }

        /// <summary>
        /// A null cursor hides the pointer in the windows.
        /// </summary>
        public void UpdateCursor(Cursor cursor)
        {
            ExecuteOnMainThread(() =>
            {
                // Session windows are WPF objects, so they are touched only through the
                // dispatcher.
                foreach (var window in _sessionWindows)
                {
                    window.UpdateCursor(cursor);
                }
            });
        }

        protected override void OnInSessionWindowShown()
        {
            Log.Debug("Hide Main Window.");
            // MainWindow can be null, hence the null-conditional.
            Application.Current.MainWindow?.Hide();
        }

        public void SetupInSession(IWindowsKeyboardSyncHandler keyboardHandler
            , WindowsMouseEventHandler mouseEventHandler
            , TopologyChangedHandler topologyChangedHandler
            , WindowsKeyboardBlocker keyboardBlocker)
        {
            _keyboardHandler = keyboardHandler;
            _mouseEventHandler = mouseEventHandler;
            _keyboardBlocker = keyboardBlocker;
            // Baseline for the next DisplaySettingsChanged comparison.
            _previousScreens = Screen.AllScreens;

            // The adapters are stored first; CreateSessionWindow and updateSessionWindow hand
            // these fields to each window.
            base.SetupInSession(topologyChangedHandler);
        }

        public void SetupInsessionForAutoReconnect(IWindowsKeyboardSyncHandler keyboardHandler
            , WindowsMouseEventHandler mouseEventHandler
            , TopologyChangedHandler topologyChangedHandler
            , WindowsKeyboardBlocker keyboardBlocker)
        {
            _keyboardHandler = keyboardHandler;
            _mouseEventHandler = mouseEventHandler;
            _keyboardBlocker = keyboardBlocker;
            _previousScreens = Screen.AllScreens;

            // Same adapter bookkeeping as SetupInSession, but it goes through the base class's
            // auto-reconnect path.
            base.SetupInSessionForAutoReconnect(topologyChangedHandler);
        }

        private void SaveFullScreenMode(bool fullscreen)
        {
            _settingsInteractor.SaveIsWindowFullScreen(fullscreen);
        }

        public override List<LocalScreen> GetScreens()
        {
            var screenList = new List<LocalScreen>();
            for (var i = 0; i < Screen.AllScreens.Length; i++)
            {
                var screen = Screen.AllScreens[i];
                // Width >= height counts as landscape, so a square screen is landscape. 1920x1080
                // is landscape and 1080x1920 is portrait. The index is the position in
                // Screen.AllScreens, not the position in the returned list.
                var localScreen = new LocalScreen(screen.Bounds, i, screen.Primary, screen.Bounds.Width >= screen.Bounds.Height ? ScreenRotation.Landscape : ScreenRotation.Portrait);
                // Make sure primary screen is always first item in list
                if (screen.Primary)
                {
                    // For AllScreens [A, B primary, C], the list becomes [B(index 1), A(0), C(2)].
                    screenList.Insert(0, localScreen);
                }
                else
                {
                    screenList.Add(localScreen);
                }
            }

            return screenList;
        }

        protected override void CreateSessionWindow(WindowPosition windowPosition)
        {
            // Without a settings adapter, no window is created.
            if (_protocolManager.SettingsAdapter == null)
            {
                return;
            }

            var maxNumberOfScreens = _protocolManager.SettingsAdapter.MaxNumberOfScreens;
            // Calls past the allowed screen count are silently ignored.
            if (_sessionWindows.Count >= maxNumberOfScreens)
            {
                // we create as many as we are allowed
                return;
            }

            // The cast throws InvalidCastException if the injected presenter output is not a
            // MenuCoordinator.
            var window = new SessionWindow((MenuCoordinator)_menuCoordinator, _mouseEventHandler, _keyboardHandler, _topologyChangedHandler, _focusEvent, this);
            if (!windowPosition.Position.IsEmpty)
            {
                // The position is applied once the window has loaded. An empty position leaves the
                // default placement.
                window.Loaded += (sender, args) => { window.SetPosition(windowPosition); };
            }

            _sessionWindows.Add(window);
            window.Show();
        }

        protected override void updateSessionWindow()
        {
            foreach (var window in _sessionWindows)
            {
                // Pushes the current adapters into windows that already exist, such as after the
                // adapters were replaced.
                window.UpdateWindow(_mouseEventHandler, _keyboardHandler, _topologyChangedHandler, _focusEvent);
            }
        }

        public void SendCtrlAltDelete()
        {
            if (_keyboardHandler == null)
            {
                Log.Warning("Unable to send Ctrl Alt Delete - No keyboard handler to use");
                return;
            }

            // Presses Alt, Ctrl, Del in that order, then releases them in reverse. The false
            // argument marks a release.
            _keyboardHandler.SendVirtualKey(Keys.LMenu); //alt
            _keyboardHandler.SendVirtualKey(Keys.LControlKey); //ctrl
            _keyboardHandler.SendVirtualKey(Keys.Delete); //del
            _keyboardHandler.SendVirtualKey(Keys.Delete, false); //del
            _keyboardHandler.SendVirtualKey(Keys.LControlKey, false); //ctrl
            _keyboardHandler.SendVirtualKey(Keys.LMenu, false); //alt
        }

        public void HandleWindowActivated()
        {
            foreach (var sessionWindow in _sessionWindows)
            {
                // Every session window is redrawn when the application is activated.
                sessionWindow.Redraw();
            }
        }

        /// <summary>
        /// wrapper for the original ToggleFullScreenMode
        /// </summary>
        void IToggleFullScreenMenuAction.ToggleFullScreenMode()
        {
            // Explicit interface implementation that forwards the menu action to the base class's
            // toggle.
            base.ToggleFullScreenMode();
        }
    }
}
