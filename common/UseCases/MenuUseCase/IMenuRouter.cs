/*
 * The screens and dialogs the menu opens, one method for each menu item except the full-screen and
 * Ctrl+Alt+Del items. The menu presenter reaches a method through the item's action name, which is
 * that method's nameof string.
 */
namespace WorkSpacesClient.Common.UseCases.MenuUseCase
{
    public interface IMenuRouter
    {
        void NavigateToRegisterUseCase();

        void NavigateToProxySettingsUseCase();

        void NavigateToHardwareAccelerationUseCase();

        void NavigateToChangeLanguageUseCase();

        void SendFeedback();

        void ShowRegistrationManagementDialog();

        void NavigateToSwitchRunningModeUseCase();

        void NavigateToIncreaseVolumeSizeUseCase();

        /// <summary>
        /// The only call here that receives the clicked item's context.
        /// </summary>
        void NavigateToDeviceRedirectionUseCase(ActionContext actionContext);

        void ShowAboutWorkspaceDialog();

        void ShowChangeComputeTypeDialog();

        void QuitWorkspace();

        void NavigateToHealthCheckUseCase();

        void NavigateToRebootUseCase();

        void NavigateToRebuildUseCase();

        void NavigateToWorkspaceInfoUseCase();

        void NavigateToStreamingSettingsUseCase();
    }
}
