/*
 * Where preparing a desktop can lead, on top of the base status router's steps: provisioning a
 * PCoIP session, the WSP session, or the smart-card PIN page, which receives the broker's raw
 * allocation response.
 */
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.SessionProvisionUseCase;

namespace WorkSpacesClient.Common.UseCases.PrepareWorkspaceUseCase
{
    public interface IPrepareWorkspaceRouter : IBaseWorkspaceStatusRouter
    {
        void NavigateToPcoipSessionProvisionUseCase(PcoipAllocatedResource pcoipAllocatedResource);

        /// <summary>
        /// Starts the WSP session itself.
        /// </summary>
        void NavigateToHighlanderStreamingUseCase(PreparedHighlanderResource highlanderResourceResource);

        void NavigateToSmartCardPinUseCase(BrokerAllocateResourceResponseDto brokerAllocateResource);
    }
}
