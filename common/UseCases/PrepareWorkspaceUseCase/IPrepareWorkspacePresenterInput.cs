/*
 * The preparation page's input: the base status-page calls plus a cancel request.
 */
using WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase;

namespace WorkSpacesClient.Common.UseCases.PrepareWorkspaceUseCase
{
    public interface IPrepareWorkspacePresenterInput : IBaseWorkspaceStatusPresenterInput
    {
        void CancelOperation();
    }
}
