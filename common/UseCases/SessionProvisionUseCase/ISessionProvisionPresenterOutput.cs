/*
 * The provisioning page's view, which needs nothing beyond the base status-page output.
 */
using WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase;

namespace WorkSpacesClient.Common.UseCases.SessionProvisionUseCase
{
    public interface ISessionProvisionPresenterOutput : IBaseWorkspaceStatusPresenterOutput
    {
    }
}
