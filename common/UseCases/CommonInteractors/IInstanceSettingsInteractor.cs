using WorkSpacesClient.Common.UseCases.CommonGateways;

namespace WorkSpacesClient.Common.UseCases.CommonInteractors
{
    /// <summary>
    /// The desktop instance the current session streams from, as the broker allocated it; kept
    /// so that a dropped session can be resumed on the same host.
    /// </summary>
    public interface IInstanceSettingsInteractor
    {
        /// <summary>
        /// The last allocation, or null before the first one.
        /// </summary>
        BrokerAllocateResourceResponseDto CurrentInstance { get; }

        void SaveCurrentInstance(BrokerAllocateResourceResponseDto instance);
    }
}
