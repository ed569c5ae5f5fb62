using System.Security;
using WorkSpacesClient.Common.UseCases.CommonGateways;

namespace WorkSpacesClient.Common.UseCases.SmartCardPinUseCase
{
    public interface ISmartCardPinRouter
    {
        void NavigateToRegisterUsecase();

        /// <summary>
        /// Connects to the allocated workspace, unlocking the smart card with the PIN.
        /// </summary>
        void NavigateToStreamingUseCase(BrokerAllocateResourceResponseDto allocatedResource, SecureString pin);
    }
}
