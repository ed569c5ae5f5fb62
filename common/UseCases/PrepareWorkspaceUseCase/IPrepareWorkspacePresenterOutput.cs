/*
 * The preparation page's output; it adds nothing to the base status-page output.
 */
using WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase;

namespace WorkSpacesClient.Common.UseCases.PrepareWorkspaceUseCase
{
    public interface IPrepareWorkspacePresenterOutput : IBaseWorkspaceStatusPresenterOutput
    {
    }
}
