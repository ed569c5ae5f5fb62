/*
 * Turns the interactor's menus into what the output draws. Render fetches a fresh set, and Prepare
 * walks it depth first, filling each Text from the localized strings and each ActionHandler from a
 * table keyed by action name, before the output receives the result. SetMenuInteractor must come
 * first and the output must be set. InitMenuRendering then renders, and from its first call on,
 * interactor and language changes render again. A click comes back through OnMenuItemClick, which
 * runs the handler the item carried.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.MenuUseCase.MenuActions;

namespace WorkSpacesClient.Common.UseCases.MenuUseCase
{
    /// <summary>
    /// One instance serves every window. Renders the interactor's menus with texts in the current
    /// language and a handler on each action item, and renders again when the app state or the
    /// language changes. The router and the menu actions are reached lazily: they are built on
    /// top of this presenter.
    /// </summary>
    public class MenuPresenter : PresenterBase<IMenuPresenterOutput>, IMenuPresenterInput
    {
        /// <summary>
        /// Action name to handler. The keys are the same nameof strings that MenuInteractor gives
        /// its items, so an item whose name has no entry is left with no handler.
        /// </summary>
        private readonly Dictionary<string, Action<ActionContext>> _handlers;
        private MenuInteractor _menuInteractor;
        private bool _isRendering;

        public MenuPresenter(
            Lazy<IMenuRouter> router,
            Lazy<IToggleFullScreenMenuAction> toggleFullScreenAction,
            Lazy<ISendCtrlAltDeleteMenuAction> sendCtrlAltDeleteAction)
        {
            // The lambdas read Lazy.Value only when an item is clicked, so building this table
            // creates neither the router nor the actions. Only the device-redirection handler
            // passes the click's context on.
            _handlers = new Dictionary<string, Action<ActionContext>>
            {
                [nameof(IMenuRouter.ShowRegistrationManagementDialog)] = c => router.Value.ShowRegistrationManagementDialog(),
                [nameof(IMenuRouter.NavigateToRegisterUseCase)] = c => router.Value.NavigateToRegisterUseCase(),
                [nameof(IMenuRouter.NavigateToProxySettingsUseCase)] = c => router.Value.NavigateToProxySettingsUseCase(),
                [nameof(IMenuRouter.NavigateToHardwareAccelerationUseCase)] = c => router.Value.NavigateToHardwareAccelerationUseCase(),
                [nameof(IMenuRouter.NavigateToChangeLanguageUseCase)] = c => router.Value.NavigateToChangeLanguageUseCase(),
                [nameof(IMenuRouter.NavigateToStreamingSettingsUseCase)] = c => router.Value.NavigateToStreamingSettingsUseCase(),
                [nameof(IMenuRouter.QuitWorkspace)] = c => router.Value.QuitWorkspace(),
                [nameof(IMenuRouter.NavigateToWorkspaceInfoUseCase)] = c => router.Value.NavigateToWorkspaceInfoUseCase(),
                [nameof(IMenuRouter.NavigateToRebootUseCase)] = c => router.Value.NavigateToRebootUseCase(),
                [nameof(IMenuRouter.NavigateToRebuildUseCase)] = c => router.Value.NavigateToRebuildUseCase(),
                [nameof(IMenuRouter.ShowChangeComputeTypeDialog)] = c => router.Value.ShowChangeComputeTypeDialog(),
                [nameof(IMenuRouter.NavigateToIncreaseVolumeSizeUseCase)] = c => router.Value.NavigateToIncreaseVolumeSizeUseCase(),
                [nameof(IMenuRouter.NavigateToSwitchRunningModeUseCase)] = c => router.Value.NavigateToSwitchRunningModeUseCase(),
                [nameof(IToggleFullScreenMenuAction.ToggleFullScreenMode)] = c => toggleFullScreenAction.Value.ToggleFullScreenMode(),
                [nameof(ISendCtrlAltDeleteMenuAction.SendCtrlAltDelete)] = c => sendCtrlAltDeleteAction.Value.SendCtrlAltDelete(),
                [nameof(IMenuRouter.NavigateToDeviceRedirectionUseCase)] = c => router.Value.NavigateToDeviceRedirectionUseCase(c),
                [nameof(IMenuRouter.NavigateToHealthCheckUseCase)] = c => router.Value.NavigateToHealthCheckUseCase(),
                [nameof(IMenuRouter.SendFeedback)] = c => router.Value.SendFeedback(),
                [nameof(IMenuRouter.ShowAboutWorkspaceDialog)] = c => router.Value.ShowAboutWorkspaceDialog()
            };
        }

        /// <summary>
        /// Moves the change subscription to the given interactor, which must not be null; this call
        /// renders nothing by itself.
        /// </summary>
        public void SetMenuInteractor(MenuInteractor menuInteractor)
        {
            // Drops the old interactor's subscription, so its changes no longer render this
            // presenter.
            if (_menuInteractor != null)
            {
                _menuInteractor.MenusChanged -= OnMenusChanged;
            }

            _menuInteractor = menuInteractor;
            _menuInteractor.MenusChanged += OnMenusChanged;
        }

        /// <summary>
        /// Called once at start and again by every window that registers; the change
        /// subscriptions are made only once.
        /// </summary>
        public void InitMenuRendering()
        {
            if (!_isRendering)
            {
                // Change events arriving from now on render again; those that came earlier were
                // ignored by RenderIfStarted.
                _isRendering = true;
                LocalizedStrings.LocalizationManager.PropertyChanged += OnLanguageChanged;
            }

            // Renders on every call, repeats included, so a window that registers later gets the
            // current menus.
            Render();
        }

        public void OnMenuItemClick(ActionContext actionContext)
        {
            // A null context, or one whose item had no handler, is logged and ignored.
            if (actionContext?.ActionHandler == null)
            {
                Log.Warning($"Menu item {actionContext?.ActionName} has no action");
                return;
            }

            Log.Info($"Menu item clicked: {actionContext.ActionName}");
            // The handler receives the context itself, which only the device-redirection handler
            // uses.
            actionContext.ActionHandler(actionContext);
        }

        public override void Dispose()
        {
            if (_menuInteractor != null)
            {
                _menuInteractor.MenusChanged -= OnMenusChanged;
            }

            LocalizedStrings.LocalizationManager.PropertyChanged -= OnLanguageChanged;
            // With the flag cleared, a late change event no longer renders.
            _isRendering = false;
            base.Dispose();
        }

        private void OnMenusChanged(object sender, EventArgs e) => RenderIfStarted();

        private void OnLanguageChanged(object sender, PropertyChangedEventArgs e) => RenderIfStarted();

        private void RenderIfStarted()
        {
            if (_isRendering)
            {
                Render();
            }
        }

        private void Render()
        {
            // Both must be set; a render asked for earlier is skipped, not queued.
            if (_menuInteractor == null || Output == null)
            {
                Log.Warning("The menu cannot be rendered before it has an interactor and an output");
                return;
            }

            // Each render asks again, so texts and handlers are written onto a new object every
            // time.
            var menus = _menuInteractor.GetMenus();
            foreach (var menu in menus.Menu)
            {
                Prepare(menu);
            }

            Output.RenderMenu(menus);
        }

        private void Prepare(MenuDto item)
        {
            // Separators have no TextId and keep a null Text. The text is looked up again on each
            // render, which is how a language change takes effect.
            if (item.TextId != null)
            {
                item.Text = LocalizedStrings.Get(item.TextId);
            }

            // Top-level menus have a null ActionName and so get no handler.
            if (item.ActionName != null && _handlers.TryGetValue(item.ActionName, out var handler))
            {
                item.ActionHandler = handler;
            }

            // Recursion follows the children to any depth.
            foreach (var child in item.MenuItems)
            {
                Prepare(child);
            }
        }
    }
}
