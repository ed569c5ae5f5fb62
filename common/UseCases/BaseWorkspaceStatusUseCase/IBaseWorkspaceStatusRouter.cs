using WorkSpacesClient.Common.UseCases.ErrorUseCase;

namespace WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase
{
    /// <summary>
    /// Where the session status pages (preparing, provisioning) lead besides the session.
    /// </summary>
    public interface IBaseWorkspaceStatusRouter
    {
        void NavigateToReconnectUseCase();

        void NavigateToBeginPreSessionUseCase();

        void NavigateToRegisterUseCase();

        void NavigateToErrorUseCase(ErrorContextDto context);

        void NavigateToSessionEndedUseCase();
    }
}
