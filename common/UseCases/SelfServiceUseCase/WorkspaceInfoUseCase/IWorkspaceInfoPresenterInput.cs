using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.WorkspaceInfoUseCase
{
    /// <summary>
    /// The details dialog only shows; it asks the presenter for nothing.
    /// </summary>
    public interface IWorkspaceInfoPresenterInput : IPresenterInputBase
    {
    }
}
