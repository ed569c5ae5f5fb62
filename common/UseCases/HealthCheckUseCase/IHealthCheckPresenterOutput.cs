using System.Collections.Generic;
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.HealthCheckUseCase
{
    public interface IHealthCheckPresenterOutput : IPresenterOutputBase
    {
        /// <summary>
        /// The round-trip time shown by the statuses set next.
        /// </summary>
        string RoundTripTime { get; set; }

        /// <summary>
        /// All six statuses every time, in the order Network, Internet, Service, Tcp, Udp,
        /// RoundTripTime.
        /// </summary>
        void SetStatuses(List<HealthCheckResultType> statuses);

        void SetRegion(string localizedRegion);

        /// <summary>
        /// The organisation's message and the address, ending with '/', of its style sheet.
        /// </summary>
        void SetMessagingAssets(string messagingDescription, string cssEndpoint);

        void SetIsStreaming(bool isStreaming);

        void SetIsAuthenticated(bool isAuthenticated);
    }
}
