/*
 * Checks the health-check presenter against real loopback sockets. A TCP listener with a one-shot
 * UDP echo on the same port stands for an open endpoint, and a port that was bound and then
 * released stands for a closed one. Each run writes the endpoints into a fresh settings file and
 * runs the presenter with this class as its output. The class appends every status list it is
 * given, so the test can read the final report of each run.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Newtonsoft.Json;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Common.UseCases.HealthCheckUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using Xunit;
using static WorkSpacesClient.Common.UseCases.HealthCheckUseCase.HealthCheckResultType;

namespace WorkSpacesClient.Tests.RegistrationSettings
{
    public class HealthCheckPresenterTests : IHealthCheckPresenterOutput
    {
        /// <summary>
        /// One list per SetStatuses call across both runs, so Last gives the latest report of the
        /// run just finished.
        /// </summary>
        private readonly List<List<HealthCheckResultType>> _statuses = new List<List<HealthCheckResultType>>();

        public string RoundTripTime { get; set; }

        [Fact]
        public async Task AListeningPortIsReportedOpenAndAClosedOneBlocked()
        {
            var closedListener = new TcpListener(IPAddress.Loopback, 0);
            closedListener.Start();
            // Stopping the listener frees the port it was given, so nothing listens on it during
            // the runs.
            var closed = ((IPEndPoint)closedListener.LocalEndpoint).Port;
            closedListener.Stop();
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var open = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Binds the same port number for UDP. The task echoes exactly one datagram back to its
            // sender and then ends.
            using var echo = new UdpClient(new IPEndPoint(IPAddress.Loopback, open));
            _ = Task.Run(async () =>
            {
                var datagram = await echo.ReceiveAsync();
                await echo.SendAsync(datagram.Buffer, datagram.Buffer.Length, datagram.RemoteEndPoint);
            });

            await RunAsync(new HealthCheckEndpoints { InternetHost = "127.0.0.1", InternetPort = open, ServiceHost = "127.0.0.1", ServicePort = closed, GatewayHost = "127.0.0.1", StreamingPort = open, WspPort = open });
            var allOpen = _statuses.Last();
            // Captured before the second run can overwrite it.
            var roundTripTime = RoundTripTime;
            await RunAsync(new HealthCheckEndpoints { GatewayHost = "127.0.0.1", StreamingPort = closed, WspPort = open });
            listener.Stop();

            // Skip(1) drops the first of the six entries. In this run only the service port is
            // closed, and exactly one check fails.
            Assert.Equal(new[] { Succeeded, Failed, Succeeded, Succeeded, Succeeded }, allOpen.Skip(1));
            Assert.EndsWith(" ms", roundTripTime);
            Assert.Equal(new[] { Unavailable, Unavailable, PCoIPFirewallBlocked, Failed, Unavailable }, _statuses.Last().Skip(1));
            // Every report, intermediate ones included, has six entries.
            Assert.All(_statuses, s => Assert.Equal(6, s.Count));
        }

        // The endpoints come from the user's settings file alone.
        private async Task RunAsync(HealthCheckEndpoints endpoints)
        {
            // A new random file for each run, so the first run's endpoints cannot carry into the
            // second.
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllText(file, JsonConvert.SerializeObject(new { HealthCheckEndpoints = endpoints }));
            var settings = new SettingsInteractor(file);
            using var presenter = new HealthCheckPresenter(new HealthCheckInteractor(settings), settings, new StateManager(), new CobrandingInteractor());
            presenter.SetPresenterOutput(this);
            await presenter.BeginUseCase();
        }

        public void SetStatuses(List<HealthCheckResultType> statuses) => _statuses.Add(statuses);

        /// <summary>
        /// The remaining outputs are ignored; only statuses and the round-trip time are checked.
        /// </summary>
        public void SetRegion(string localizedRegion)
        {
        }

        public void SetMessagingAssets(string messagingDescription, string cssEndpoint)
        {
        }

        public void SetIsStreaming(bool isStreaming)
        {
        }

        public void SetIsAuthenticated(bool isAuthenticated)
        {
        }
    }
}
