using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.Authenticate
{
    /// <summary>
    /// The sign-in pages and where a sign-in leads.
    /// </summary>
    public interface IAuthenticateRouter
    {
        /// <summary>
        /// The session holds its credentials: prepare the workspace.
        /// </summary>
        void NavigateToAuthenticationCompleteUseCase();

        /// <summary>
        /// Starts the sign-in over; with credentials, the pre-session goes on with them.
        /// </summary>
        void NavigateToBeginPreSessionUseCase(WarpdriveSuccessAuthCredentials wsc);

        void NavigateToRegisterUseCase();

        void NavigateToReauthenticate();

        /// <summary>
        /// The web sign-in page: in this process, or handed to the sign-in helper process.
        /// </summary>
        void NavigateToWarpDrive(WarpDriveAuthenticationMethod method, StartUpConfigDto startUpConfigDto);

        void NavigateToSSO(SSOAuthenticationMethod method, StartUpConfigDto startUpConfigDto);

        void NavigateToReconnect(ReconnectAuthenticationMethod method);

        void NavigateToDeviceAuth(DeviceAuthenticationMethod method, StartUpConfigDto startUpConfigDto);

        void NavigateToErrorUseCase(ErrorContextDto context);
    }
}
