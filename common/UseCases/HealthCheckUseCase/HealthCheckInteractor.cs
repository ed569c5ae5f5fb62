/*
 * Runs rounds of six network checks on a thread-pool task, one check after another. Each result is
 * written into a shared status array under a lock, and StatusesChanged is raised after every
 * write. CheckAsync starts a round only when none is running, so concurrent callers share one
 * task. Each round first resets every status to InProgress and clears the round-trip text. Host
 * checks resolve the name, prefer IPv4, and bound each connect or receive with a three-second
 * time-out.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.HealthCheckUseCase
{
    /// <summary>
    /// Probes the endpoints of the settings one check after the other: DNS and TCP connections,
    /// a UDP datagram that the gateway must answer, and TCP connection times for the round trip.
    /// </summary>
    public class HealthCheckInteractor : IHealthCheckInteractor
    {
        /// <summary>
        /// These constants index _statuses. Their order is the order of Statuses and of the checks
        /// in a round, and CheckCount sizes the array.
        /// </summary>
        private const int Network = 0, Internet = 1, Service = 2, Tcp = 3, Udp = 4, RoundTrip = 5, CheckCount = 6;
        private const int TimeoutMilliseconds = 3000;
        private const int RoundTripSamples = 3;
        /// <summary>
        /// Round trips up to 100 ms give Succeeded, up to 250 ms give OnlyPartialSuccess, and
        /// anything slower gives Failed.
        /// </summary>
        private const double GoodRoundTripMilliseconds = 100;
        private const double SlowRoundTripMilliseconds = 250;

        private readonly ISettingsInteractor _settingsInteractor;
        /// <summary>
        /// Guards _statuses and _round. Events are raised after it is released.
        /// </summary>
        private readonly object _lock = new object();
        private readonly HealthCheckResultType[] _statuses = Enumerable.Repeat(HealthCheckResultType.InProgress, CheckCount).ToArray();
        /// <summary>
        /// The latest round's task; it is replaced only once it has completed.
        /// </summary>
        private Task _round;

        public HealthCheckInteractor(ISettingsInteractor settingsInteractor)
        {
            _settingsInteractor = settingsInteractor;
        }

        public event EventHandler StatusesChanged;

        public IReadOnlyList<HealthCheckResultType> Statuses
        {
            get
            {
                lock (_lock)
                {
                    // Copies under the lock, so the caller gets a snapshot that later reports do
                    // not change.
                    return _statuses.ToArray();
                }
            }
        }

        /// <summary>
        /// Empty until a round trip is measured, and cleared again at the start of each round.
        /// </summary>
        public string RoundTripTime { get; private set; } = string.Empty;

        public void Start()
        {
            // The task is discarded. RunChecksAsync catches and logs its own failures, including
            // any thrown by StatusesChanged handlers.
            _ = CheckAsync();
        }

        public Task CheckAsync()
        {
            lock (_lock)
            {
                // A call made while a round is running returns that same task. For example, a
                // dialog opened during the round that Start began joins it instead of starting a
                // second one.
                if (_round == null || _round.IsCompleted)
                {
                    _round = Task.Run(RunChecksAsync);
                }

                return _round;
            }
        }

        private async Task RunChecksAsync()
        {
            try
            {
                // The endpoints are read once, so every check in the round uses the same settings.
                var endpoints = _settingsInteractor.HealthCheckEndpoints;
                lock (_lock)
                {
                    for (var i = 0; i < CheckCount; i++)
                    {
                        _statuses[i] = HealthCheckResultType.InProgress;
                    }

                    RoundTripTime = string.Empty;
                }

                // Raised after the reset so views show every check as InProgress before the first
                // result arrives.
                StatusesChanged?.Invoke(this, EventArgs.Empty);

                // A purely local check with no time-out.
                Report(Network, NetworkInterface.GetIsNetworkAvailable() ? HealthCheckResultType.Succeeded : HealthCheckResultType.Failed);
                Report(Internet, await CheckConnectionAsync(endpoints.InternetHost, endpoints.InternetPort).ConfigureAwait(false));
                Report(Service, await CheckConnectionAsync(endpoints.ServiceHost, endpoints.ServicePort).ConfigureAwait(false));
                Report(Tcp, await CheckStreamingPortsAsync(endpoints).ConfigureAwait(false));
                Report(Udp, await CheckUdpAsync(endpoints.GatewayHost, endpoints.StreamingPort).ConfigureAwait(false));
                Report(RoundTrip, await MeasureRoundTripAsync(endpoints.GatewayHost, endpoints.StreamingPort).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                // A failure ends the round, and the checks not yet reported stay InProgress.
                Log.Error($"The health checks stopped: {ex.Message}");
            }
        }

        private void Report(int check, HealthCheckResultType status)
        {
            lock (_lock)
            {
                _statuses[check] = status;
            }

            // Raised outside the lock, so handlers do not run while holding it.
            StatusesChanged?.Invoke(this, EventArgs.Empty);
        }

        private static async Task<HealthCheckResultType> CheckConnectionAsync(string host, int port)
        {
            if (string.IsNullOrEmpty(host))
            {
                // A missing host means the check was not run, so it reports Unavailable rather
                // than Failed.
                return HealthCheckResultType.Unavailable;
            }

            return await TryConnectAsync(host, port).ConfigureAwait(false) != null ? HealthCheckResultType.Succeeded : HealthCheckResultType.Failed;
        }

        /// <summary>
        /// When only one of the two protocols' ports answers, the status names the blocked one.
        /// </summary>
        private static async Task<HealthCheckResultType> CheckStreamingPortsAsync(HealthCheckEndpoints endpoints)
        {
            if (string.IsNullOrEmpty(endpoints.GatewayHost))
            {
                return HealthCheckResultType.Unavailable;
            }

            // The two ports are tried one after the other, so this check can take about six
            // seconds plus name resolution.
            var streamingOpen = await TryConnectAsync(endpoints.GatewayHost, endpoints.StreamingPort).ConfigureAwait(false) != null;
            var wspOpen = await TryConnectAsync(endpoints.GatewayHost, endpoints.WspPort).ConfigureAwait(false) != null;
            if (streamingOpen && wspOpen)
            {
                return HealthCheckResultType.Succeeded;
            }

            if (streamingOpen)
            {
                // For example, if the streaming port connects but the WSP port does not, the
                // result is WSPFirewallBlocked. The reverse gives PCoIPFirewallBlocked, and
                // neither connecting gives Failed.
                return HealthCheckResultType.WSPFirewallBlocked;
            }

            return wspOpen ? HealthCheckResultType.PCoIPFirewallBlocked : HealthCheckResultType.Failed;
        }

        private static async Task<HealthCheckResultType> CheckUdpAsync(string host, int port)
        {
            if (string.IsNullOrEmpty(host))
            {
                return HealthCheckResultType.Unavailable;
            }

            try
            {
                var address = await ResolveAsync(host).ConfigureAwait(false);
                using (var client = new UdpClient(address.AddressFamily))
                {
                    // Connecting a UdpClient sends nothing; it only fixes the remote end that Send
                    // and Receive use.
                    client.Connect(address, port);
                    var probe = Encoding.ASCII.GetBytes("health-check");
                    await client.SendAsync(probe, probe.Length).ConfigureAwait(false);
                    // Succeeds only when some datagram comes back within three seconds, so a
                    // gateway that stays silent reports Failed.
                    return await CompletesInTimeAsync(client.ReceiveAsync()).ConfigureAwait(false)
                        ? HealthCheckResultType.Succeeded
                        : HealthCheckResultType.Failed;
                }
            }
            catch (SocketException ex)
            {
                Log.Debug($"UDP health check to {host}:{port} failed: {ex.Message}");
                // Socket errors from resolution, sending or receiving count as Failed. Other
                // exception types reach the catch in RunChecksAsync and end the round.
                return HealthCheckResultType.Failed;
            }
        }

        private async Task<HealthCheckResultType> MeasureRoundTripAsync(string host, int port)
        {
            if (string.IsNullOrEmpty(host))
            {
                return HealthCheckResultType.Unavailable;
            }

            var samples = new List<double>();
            for (var i = 0; i < RoundTripSamples; i++)
            {
                // Each sample is a fresh TCP connection, timed without name resolution. A failed
                // or timed-out sample is skipped.
                var elapsed = await TryConnectAsync(host, port).ConfigureAwait(false);
                if (elapsed != null)
                {
                    samples.Add(elapsed.Value.TotalMilliseconds);
                }
            }

            if (samples.Count == 0)
            {
                // If every sample fails, the result is Unavailable rather than Failed, and
                // RoundTripTime stays empty.
                return HealthCheckResultType.Unavailable;
            }

            // Takes the midpoint of the fastest and slowest samples; the middle sample does not
            // count. For example, samples of 80, 120 and 300 ms give (80 + 300) / 2 = 190, shown
            // as "190 ms" and rated OnlyPartialSuccess.
            var roundTrip = (samples.Min() + samples.Max()) / 2;
            RoundTripTime = $"{Math.Round(roundTrip)} ms";
            if (roundTrip <= GoodRoundTripMilliseconds)
            {
                return HealthCheckResultType.Succeeded;
            }

            return roundTrip <= SlowRoundTripMilliseconds ? HealthCheckResultType.OnlyPartialSuccess : HealthCheckResultType.Failed;
        }

        /// <summary>
        /// The time a TCP connection took, or null when it failed or timed out.
        /// </summary>
        private static async Task<TimeSpan?> TryConnectAsync(string host, int port)
        {
            try
            {
                var address = await ResolveAsync(host).ConfigureAwait(false);
                using (var client = new TcpClient(address.AddressFamily))
                {
                    // Started after resolution, so only the connect itself is timed.
                    var stopwatch = Stopwatch.StartNew();
                    if (await CompletesInTimeAsync(client.ConnectAsync(address, port)).ConfigureAwait(false))
                    {
                        // Returning disposes the client, which closes the connection straight
                        // away.
                        return stopwatch.Elapsed;
                    }
                }
            }
            catch (SocketException ex)
            {
                Log.Debug($"TCP health check to {host}:{port} failed: {ex.Message}");
            }

            // A connect that timed out also ends up here and yields null.
            return null;
        }

        private static async Task<IPAddress> ResolveAsync(string host)
        {
            var addresses = await Dns.GetHostAddressesAsync(host).ConfigureAwait(false);
            // Prefers the first IPv4 address, otherwise takes the first address of any family. The
            // TCP or UDP client is then created for that address's family.
            return addresses.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork) ?? addresses.First();
        }

        /// <summary>
        /// Whether the task finished within the time-out; its failure is thrown. A task left
        /// running fails once its socket is closed, and that failure is observed here.
        /// </summary>
        private static async Task<bool> CompletesInTimeAsync(Task task)
        {
            // Races the task against a three-second delay. The delay is not cancelled and simply
            // runs out.
            if (await Task.WhenAny(task, Task.Delay(TimeoutMilliseconds)).ConfigureAwait(false) == task)
            {
                // Awaiting rethrows the task's failure, such as a SocketException for a refused
                // connection, to the caller's catch.
                await task.ConfigureAwait(false);
                return true;
            }

            // Reading Exception in the continuation marks a later fault as observed, so it is not
            // reported as an unobserved task exception.
            _ = task.ContinueWith(t => t.Exception, TaskContinuationOptions.OnlyOnFaulted);
            return false;
        }
    }
}
