using WorkSpacesClient.Common.UseCases.CommonGateways;

namespace WorkSpacesClient.Common.UseCases.CommonInteractors
{
    public class InstanceSettingsInteractor : IInstanceSettingsInteractor
    {
        public BrokerAllocateResourceResponseDto CurrentInstance { get; private set; }

        public void SaveCurrentInstance(BrokerAllocateResourceResponseDto instance)
        {
            CurrentInstance = instance;
        }
    }
}
