/*
 * Routes away from provisioning: the base status-page routes plus a step into streaming with the
 * resolved PreparedResource.
 */
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase;

namespace WorkSpacesClient.Common.UseCases.SessionProvisionUseCase
{
    public interface ISessionProvisionRouter : IBaseWorkspaceStatusRouter
    {
        /// <summary>
        /// Starts the PCoIP session itself.
        /// </summary>
        void NavigateToStreamingUseCase(PreparedResource resource);
    }
}
