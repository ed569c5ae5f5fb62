using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.WorkspaceInfoUseCase
{
    public interface IWorkspaceInfoPresenterOutput : IPresenterOutputBase
    {
        void SetWorkspaceInfo(WorkspaceInfoDto wsInfoDto);

        void ShowErrorWithoutRetry(string localizedMessage);

        void ShowErrorWithRetry(string localizedMessage);
    }
}
