/*
 * WorkspaceInfoPresenter calls SetWorkspaceInfo once, after reading the desktop's description.
 */
namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.WorkspaceInfoUseCase
{
    public interface IWorkspaceInfoPresenterOutput : ISelfServicePresenterOutput
    {
        void SetWorkspaceInfo(WorkspaceInfoDto wsInfoDto);
    }
}
