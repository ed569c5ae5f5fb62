using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WorkSpacesClient.Common.UseCases.HealthCheckUseCase
{
    /// <summary>
    /// Checks the network the client depends on: local network, internet, the service, TCP and
    /// UDP to the streaming gateway, and the round-trip time to it.
    /// </summary>
    public interface IHealthCheckInteractor
    {
        /// <summary>
        /// Raised after each check, from a background thread.
        /// </summary>
        event EventHandler StatusesChanged;

        /// <summary>
        /// One status per check, in the order Network, Internet, Service, Tcp, Udp, RoundTripTime.
        /// </summary>
        IReadOnlyList<HealthCheckResultType> Statuses { get; }

        /// <summary>
        /// The mean of the fastest and slowest round trip, for display; empty until measured.
        /// </summary>
        string RoundTripTime { get; }

        /// <summary>
        /// Starts a round of checks in the background.
        /// </summary>
        void Start();

        /// <summary>
        /// Runs a round of checks, or joins the round already running.
        /// </summary>
        Task CheckAsync();
    }
}
