/*
 * View contract for status pages. SessionStatusPresenterBase.ShowStatusPage fills in the title,
 * user, registration code, assets, Cancel button and message in that order, and sets assets only
 * when cached ones exist.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;

namespace WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase
{
    /// <summary>
    /// A status page: title, message, user, registration code, icon, and which buttons and
    /// links it offers.
    /// </summary>
    public interface IBaseWorkspaceStatusPresenterOutput : IPresenterOutputBase
    {
        /// <summary>
        /// Receives null when the session or its registration is missing.
        /// </summary>
        void SetRegistrationCode(string registrationCode);

        /// <summary>
        /// Receives null when there is no current session.
        /// </summary>
        void SetUsername(string username);

        void ShowErrorWithoutRetry(string localizedMessage);

        void ShowErrorWithRetry(string localizedMessage);

        void SetMessage(string message);

        void SetTitle(string title);

        void ShowErrorIcon();

        void SetReconnectButton();

        void SetCancelButton();

        void SetLoginLink();

        void SetChangeRegistrationLink();

        void HideActionButtonsAndLinks();

        void HideActionButton();

        void SetWsAssets(PlatformWsAssetsDto assets);
    }
}
