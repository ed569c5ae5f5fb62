using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase
{
    /// <summary>
    /// The links and buttons of the status pages.
    /// </summary>
    public interface IBaseWorkspaceStatusPresenterInput : IPresenterInputBase
    {
        void NavigateToBeginPreSessionUseCase();

        void NavigateToPinPage();

        void NavigateToRegistrationUseCase();

        void NavigateToReconnectUseCase();
    }
}
