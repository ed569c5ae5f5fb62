/*
 * Tests the menu presenter against a real menu interactor and state manager. The presenter gets
 * lazily resolved router and menu actions, is given its interactor and a recording output, and
 * renders once. Each later state change renders the whole menu again, and the output keeps every
 * rendering so item visibility, enablement and text can be read from the latest one. The second
 * test clicks rendered items and checks that router-bound actions reach the router, while
 * full-screen and Ctrl+Alt+Delete go to their own action objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.MenuUseCase;
using WorkSpacesClient.Common.UseCases.MenuUseCase.MenuActions;
using Xunit;

namespace WorkSpacesClient.Tests.StartupMenu
{
    public class MenuTests
    {
        private class RecordingOutput : IMenuPresenterOutput
        {
            public List<MenusDto> Rendered { get; } = new List<MenusDto>();

            public void RenderMenu(MenusDto menus) => Rendered.Add(menus);

            /// <summary>
            /// Looks an item up by id anywhere in the latest rendering, nested submenus included;
            /// fails unless exactly one item has that id.
            /// </summary>
            public MenuDto Item(string id) => Flatten(Rendered.Last().Menu).Single(m => m.MenuId == id);

            /// <summary>
            /// Depth-first: each item comes before its descendants.
            /// </summary>
            private static IEnumerable<MenuDto> Flatten(IEnumerable<MenuDto> items) => items.SelectMany(i => new[] { i }.Concat(Flatten(i.MenuItems)));
        }

        private readonly StateManager _state = new StateManager();
        private readonly RecordingOutput _output = new RecordingOutput();
        private readonly Recorder<IMenuRouter> _router = Recorder<IMenuRouter>.New();
        private readonly Recorder<IToggleFullScreenMenuAction> _fullScreen = Recorder<IToggleFullScreenMenuAction>.New();
        private readonly Recorder<ISendCtrlAltDeleteMenuAction> _ctrlAltDel = Recorder<ISendCtrlAltDeleteMenuAction>.New();
        private readonly MenuPresenter _presenter;

        public MenuTests()
        {
            // Wired as StartupRouter does it: setters first, then rendering begins.
            _presenter = new MenuPresenter(new Lazy<IMenuRouter>(() => _router.Proxy),
                new Lazy<IToggleFullScreenMenuAction>(() => _fullScreen.Proxy), new Lazy<ISendCtrlAltDeleteMenuAction>(() => _ctrlAltDel.Proxy));
            _presenter.SetMenuInteractor(new MenuInteractor(_state));
            _presenter.SetPresenterOutput(_output);
            _presenter.InitMenuRendering();
        }

        /// <summary>
        /// Shown and Enabled treat any value other than EnhancedBool.True as false.
        /// </summary>
        private bool Shown(string id) => _output.Item(id).Visible == EnhancedBool.True;

        private bool Enabled(string id) => _output.Item(id).Enabled == EnhancedBool.True;

        [Fact]
        public void TheMenuShowsWhatTheStateAllowsAndRendersAgainWhenItChanges()
        {
            // The constructor rendered exactly once.
            Assert.Single(_output.Rendered);
            Assert.True(Shown("Settings") && Enabled("NavigateToProxySettingsUseCase"));
            Assert.False(Shown("ShowRegistrationManagementDialog") || Shown("Desktop") || Shown("Session"));
            Assert.Equal("Quit", _output.Item("QuitWorkspace").Text);

            _state.UpdateState(WorkspaceAppState.Registered, true);
            _state.UpdateState(WorkspaceAppState.Authenticated, true);
            // Each state update renders again: the first rendering plus two updates make three.
            Assert.Equal(3, _output.Rendered.Count);
            Assert.True(Shown("ShowRegistrationManagementDialog") && Shown("Desktop"));
            Assert.False(Shown("Session"));

            _state.UpdateState(WorkspaceAppState.InSession, true);
            Assert.True(Shown("Session") && Enabled("ToggleFullScreenMode"));
            // In a session, the proxy settings and registration entries are disabled.
            Assert.False(Enabled("NavigateToProxySettingsUseCase") || Enabled("NavigateToRegisterUseCase"));

            _state.UpdateState(WorkspaceAppState.StreamingStopped, true);
            // Once streaming stops, the session actions are disabled while the session menu stays.
            Assert.False(Enabled("ToggleFullScreenMode") || Enabled("SendCtrlAltDelete"));

            try
            {
                // The locale change is expected to re-render with translated text; the finally
                // block restores the default locale so other tests keep their text, and disposes
                // the presenter.
                LocalizedStrings.LocalizationManager.SetLocale("fr-FR");
                Assert.Equal("Quitter", _output.Item("QuitWorkspace").Text);
            }
            finally
            {
                LocalizedStrings.LocalizationManager.SetLocale(Language.DefaultLocale);
                _presenter.Dispose();
            }
        }

        [Fact]
        public void AClickReachesItsRouterMethodOrMenuAction()
        {
            _state.UpdateState(WorkspaceAppState.InSession, true);
            // Disposed after the in-session rendering, so the items read below come from that
            // rendering while clicks still reach their targets.
            _presenter.Dispose();

            void Click(string id)
            {
                var item = _output.Item(id);
                // As the menu coordinator does: a fresh context from the rendered item.
                _presenter.OnMenuItemClick(new ActionContext { ActionName = item.ActionName, ActionHandler = item.ActionHandler });
            }

            Click("ShowAboutWorkspaceDialog");
            Click("NavigateToRebootUseCase");
            Click("NavigateToDeviceRedirectionUseCase");
            Click("QuitWorkspace");
            Click("ToggleFullScreenMode");
            Click("SendCtrlAltDelete");
            // A context for the Settings submenu, with no handler, is expected to reach nothing.
            _presenter.OnMenuItemClick(new ActionContext { ActionName = "Settings" });

            // Router-bound actions arrive in click order; the full-screen and Ctrl+Alt+Delete
            // clicks do not go through the router.
            Assert.Equal(new[] { "ShowAboutWorkspaceDialog", "NavigateToRebootUseCase", "NavigateToDeviceRedirectionUseCase", "QuitWorkspace" }, _router.Names);
            // The router receives the click's context, carrying the action name.
            Assert.Equal("NavigateToDeviceRedirectionUseCase", ((ActionContext)_router.Last("NavigateToDeviceRedirectionUseCase")[0]).ActionName);
            Assert.Equal(new[] { "ToggleFullScreenMode" }, _fullScreen.Names);
            Assert.Equal(new[] { "SendCtrlAltDelete" }, _ctrlAltDel.Names);
        }
    }
}
