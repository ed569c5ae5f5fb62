/*
 * Builds the four top-level menus (Settings, Desktop, Session and Support) afresh on each GetMenus
 * call from the state manager's flags. It passes every state change on as MenusChanged with no
 * detail, so a listener asks again for the whole set. Each item's action name is the nameof of a
 * router or menu-action method, the key the presenter uses to find its handler. Menu and Item
 * build the entries and Separator the dividers; the state manager is the only state this class
 * holds.
 */
using System;
using System.Linq;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.MenuUseCase.MenuActions;

namespace WorkSpacesClient.Common.UseCases.MenuUseCase
{
    /// <summary>
    /// Decides the menus from the app state: which items exist, in what order, and which are
    /// visible and enabled. An item's action name is the name of the router method or menu
    /// action it runs. MenusChanged is raised whenever a state flag changes.
    /// </summary>
    public class MenuInteractor
    {
        private readonly IStateManager _stateManager;

        public MenuInteractor(IStateManager stateManager)
        {
            _stateManager = stateManager;
            // Every StateChanged raises MenusChanged, whichever flag changed, with this interactor
            // as sender.
            _stateManager.StateChanged += (sender, args) => MenusChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler MenusChanged;

        public MenusDto GetMenus()
        {
            var states = _stateManager.WorkspaceAppStates;
            // A flag missing from the dictionary counts as unset, the same as one stored as false.
            bool IsSet(WorkspaceAppState state) => states.TryGetValue(state, out var isSet) && isSet;

            var registered = IsSet(WorkspaceAppState.Registered);
            var inSession = IsSet(WorkspaceAppState.InSession);
            // Being in a session counts as signed in even when the Authenticated flag is unset.
            var signedIn = inSession || IsSet(WorkspaceAppState.Authenticated);
            // Example: with InSession and StreamingStopped both set, streaming is false, so the
            // Session menu stays visible but its three items are disabled.
            var streaming = inSession && !IsSet(WorkspaceAppState.StreamingStopped);

            // A new object on each call, so the presenter can fill in texts and handlers without
            // touching what a later call returns.
            var menus = new MenusDto();

            // Settings that take effect on the next connection, and the registration, are locked
            // while a session runs.
            menus.Menu.Add(Menu("Settings", "MENU_SETTINGS", true, false,
                Item(nameof(IMenuRouter.ShowRegistrationManagementDialog), "MENU_MANAGE_REGISTRATIONS", registered, !inSession),
                Item(nameof(IMenuRouter.NavigateToRegisterUseCase), "CHANGE_REGISTRATION_CODE", registered, !inSession),
                Separator(registered),
                Item(nameof(IMenuRouter.NavigateToProxySettingsUseCase), "PROXY_DIALOG_TITLE", true, !inSession),
                Item(nameof(IMenuRouter.NavigateToHardwareAccelerationUseCase), "HARDWARE_ACCELERATION_DIALOG_TITLE", true, !inSession),
                Item(nameof(IMenuRouter.NavigateToChangeLanguageUseCase), "CHANGE_LANGUAGE_DIALOG_TITLE", true, true),
                Item(nameof(IMenuRouter.NavigateToStreamingSettingsUseCase), "STREAMING_SETTINGS_DIALOG_TITLE", true, true),
                Separator(true),
                Item(nameof(IMenuRouter.QuitWorkspace), "MENU_QUIT", true, true)));

            // The self-service actions need a signed-in user.
            menus.Menu.Add(Menu("Desktop", "MENU_DESKTOP", signedIn, false,
                Item(nameof(IMenuRouter.NavigateToWorkspaceInfoUseCase), "WORKSPACE_INFO", true, true),
                Item(nameof(IMenuRouter.NavigateToRebootUseCase), "REBOOT_WORKSPACE", true, true),
                Item(nameof(IMenuRouter.NavigateToRebuildUseCase), "REBUILD_WORKSPACE", true, true),
                Item(nameof(IMenuRouter.ShowChangeComputeTypeDialog), "CHANGE_COMPUTE_TYPE_DIALOG_TITLE", true, true),
                Item(nameof(IMenuRouter.NavigateToIncreaseVolumeSizeUseCase), "INCREASE_VOLUME_SIZE_DIALOG_TITLE", true, true),
                Item(nameof(IMenuRouter.NavigateToSwitchRunningModeUseCase), "SWITCH_RUNNING_MODE_DIALOG_TITLE", true, true)));

            // The session's own items act on the stream, so they wait while it is stopped.
            menus.Menu.Add(Menu("Session", "MENU_SESSION", inSession, false,
                Item(nameof(IToggleFullScreenMenuAction.ToggleFullScreenMode), "MENU_FULL_SCREEN", true, streaming),
                Item(nameof(ISendCtrlAltDeleteMenuAction.SendCtrlAltDelete), "MENU_SEND_CTRL_ALT_DEL", true, streaming),
                Item(nameof(IMenuRouter.NavigateToDeviceRedirectionUseCase), "DEVICE_REDIRECT_DIALOG_TITLE", true, streaming)));

            // The only right-aligned menu, and always visible.
            menus.Menu.Add(Menu("Support", "MENU_SUPPORT", true, true,
                Item(nameof(IMenuRouter.NavigateToHealthCheckUseCase), "NETWORK_DIALOG", true, true),
                Item(nameof(IMenuRouter.SendFeedback), "MENU_SEND_FEEDBACK", true, true),
                Separator(true),
                Item(nameof(IMenuRouter.ShowAboutWorkspaceDialog), "MENU_ABOUT", true, true)));

            // Top-level Order follows the Add calls above, hidden menus included: Desktop is 1
            // even when it is hidden.
            for (var i = 0; i < menus.Menu.Count; i++)
            {
                menus.Menu[i].Order = i;
            }

            return menus;
        }

        private static MenuDto Menu(string menuId, string textId, bool visible, bool isRightAligned, params MenuDto[] items)
        {
            // Built through Item so MenuId is set; the menu itself is always enabled, so its
            // visibility alone decides whether it is usable.
            var menu = Item(menuId, textId, visible, true);
            // A null action name gives the presenter no handler to attach, so a top-level menu
            // runs nothing of its own.
            menu.ActionName = null;
            menu.IsRightAligned = isRightAligned;
            menu.MenuItems = items.ToList();
            // Order counts every child, separators and hidden ones too: in Settings the proxy item
            // is 3 whether or not the registration items show.
            for (var i = 0; i < items.Length; i++)
            {
                items[i].Order = i;
            }

            return menu;
        }

        private static MenuDto Item(string actionName, string textId, bool visible, bool enabled)
        {
            return new MenuDto
            {
                MenuId = actionName,
                ActionName = actionName,
                TextId = textId,
                Visible = visible ? EnhancedBool.True : EnhancedBool.False,
                Enabled = enabled ? EnhancedBool.True : EnhancedBool.False
            };
        }

        private static MenuDto Separator(bool visible)
        {
            // Every separator has the id "Separator" and no TextId or action, so the presenter
            // gives it neither text nor handler.
            return new MenuDto { MenuId = "Separator", IsSeparator = true, Visible = visible ? EnhancedBool.True : EnhancedBool.False };
        }
    }
}
