/*
 * Tests the presenters around starting and ending a session: preparing a desktop, provisioning a
 * PCoIP resource, retrying from the error page, the connection test form, the session-ended page
 * and device redirection. One nested Recorder plays every output, router, USB watcher and device
 * source. It logs calls as strings in order and keeps the last DTO each presenter hands it, so a
 * test can read that DTO back or pass it to the next presenter. Sessions are signed in against
 * BrokerStandIn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ServiceStandIn;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;
using WorkSpacesClient.Common.UseCases.CommonInteractors;
using WorkSpacesClient.Common.UseCases.DesktopDeviceRedirectionUseCase;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.HighlanderHomerunUseCase;
using WorkSpacesClient.Common.UseCases.PrepareWorkspaceUseCase;
using WorkSpacesClient.Common.UseCases.SessionEndedUseCase;
using WorkSpacesClient.Common.UseCases.SessionProvisionUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;
using Xunit;

// Not named after the folder: a namespace WorkSpacesClient.Tests.Session would hide the Session entity
// from every other test namespace.
namespace WorkSpacesClient.Tests.SessionUseCases
{
    public class SessionTests
    {
        private readonly BrokerStandIn _broker = new BrokerStandIn();
        private readonly SessionManager _sessionManager = new SessionManager();
        private readonly Recorder _view = new Recorder();

        /// <summary>
        /// Replaces the current session and returns its auth code, so a test can act on the broker
        /// as that user.
        /// </summary>
        private string SignIn(string user, string authCode = null)
        {
            _sessionManager.CurrentSession = new Session
            {
                CachedUsername = user,
                CachedAuthCode = authCode ?? AuthCodes.Issue(user),
                RegistrationCode = new Registration { Code = "SLiad+ABC123", Region = new Region("eu-west-1") }
            };
            return _sessionManager.CurrentSession.CachedAuthCode;
        }

        private T Attach<T>(T presenter)
        {
            ((dynamic)presenter).SetPresenterOutput(_view);
            return presenter;
        }

        /// <summary>
        /// A new presenter for each call. _view is also its router, so the final route is logged.
        /// </summary>
        private Task Prepare() => Attach(new PrepareWorkspacePresenter(_broker, _sessionManager, new CobrandingInteractor(), new WspGAChecker(), _view)).BeginUseCase();

        /// <summary>
        /// alice's desktop is reached over WSP on this machine, bob's through PCoIP provisioning,
        /// and carol's through the smart-card PIN step with WSP as protocol.
        /// </summary>
        [Theory]
        [InlineData("alice", "Highlander WSP")]
        [InlineData("bob", "PcoipProvision")]
        [InlineData("carol", "SmartCardPin WSP")]
        public async Task AnAllocatedDesktopIsRoutedToItsProtocolsPage(string user, string route)
        {
            SignIn(user);
            await Prepare();

            // These four calls come first, in this fixed order, before any route.
            Assert.Equal(new[] { "SetTitle " + LocalizedStrings.PREPARE_WORKSPACE_TITLE, "SetUsername " + user, "SetRegistrationCode SLiad+ABC123", "SetCancelButton" }, _view.Calls.Take(4));
            Assert.Equal(route, _view.Calls.Last());
            // The new session ends up holding exactly one session id.
            Assert.Single(_sessionManager.CurrentSession.SessionIds);
        }

        [Fact]
        public async Task ARefusedAllocationLeavesForReconnectOrTheErrorPage()
        {
            // An unissued code sends the user to reconnect.
            SignIn("alice", "a-code-nobody-issued");
            await Prepare();
            // Reboots bob's desktop with bob's code. SignIn also makes bob current, so the next
            // preparation finds the desktop busy.
            await _broker.PerformResourceActionAsync(SignIn("bob"), new ResourceActionRequest { WorkspaceId = "ws-8r3t6w1z", Action = ResourceAction.Reboot });
            await Prepare();
            // dave gets the not-found error.
            SignIn("dave");
            await Prepare();

            // Other logged calls are filtered out; only the reconnect route and the errors are
            // compared.
            Assert.Equal(new[] { "Reconnect", "Error " + LocalizedStrings.SELF_SERVICE_ERROR_BUSY, "Error " + LocalizedStrings.PREPARE_WORKSPACE_ERROR_NOT_FOUND },
                _view.Calls.Where(c => c == "Reconnect" || c.StartsWith("Error ")));
        }

        [Fact]
        public async Task ABusyDesktopsErrorOffersRetryBackToThePreSessionPage()
        {
            // The same busy setup as above; the error context reaches _view through the router.
            await _broker.PerformResourceActionAsync(SignIn("bob"), new ResourceActionRequest { WorkspaceId = "ws-8r3t6w1z", Action = ResourceAction.Reboot });
            await Prepare();
            var error = new ErrorPresenter(_view);
            // The context the router received is handed to the error page.
            error.SetErrorContext(_view.Error);
            error.Retry();

            // Retrying from the busy error returns to the pre-session page, and the context allows
            // changing the registration.
            Assert.Equal(new[] { "Error " + LocalizedStrings.SELF_SERVICE_ERROR_BUSY, "BeginPreSession" }, _view.Calls.TakeLast(2));
            Assert.True(_view.Error.CanChangeRegistration);
        }

        [Fact]
        public async Task ProvisioningResolvesTheHostAndReportsAFailedStart()
        {
            var resource = new PcoipAllocatedResource { Host = "localhost", Port = 4172, SessionId = "s-1", ConnectionTag = "tag" };
            await Provision(resource);
            Assert.Equal(new object[] { "127.0.0.1", 4172, "localhost", "s-1", "tag" },
                new object[] { _view.Prepared.Ip, _view.Prepared.Port, _view.Prepared.Sni, _view.Prepared.SessionId, _view.Prepared.ConnectionTag });

            // NavigateToStreamingUseCase now logs and then throws, so Prepared keeps the first
            // run's resource.
            _view.StreamingFails = true;
            await Provision(resource);
            // A null resource fails before streaming is reached. The successful run logs
            // Streaming, the failing run logs Streaming and then the start error, and the null run
            // logs only the error.
            await Provision(null);
            Assert.Equal(new[] { "Streaming", "Streaming", "Error " + LocalizedStrings.SESSION_START_FAILED, "Error " + LocalizedStrings.SESSION_START_FAILED },
                _view.Calls.Where(c => c == "Streaming" || c.StartsWith("Error ")));
        }

        private Task Provision(PcoipAllocatedResource resource)
        {
            var presenter = Attach(new SessionProvisionPresenter(_sessionManager, new CobrandingInteractor(), _view));
            presenter.Initialise(resource);
            return presenter.BeginUseCase();
        }

        [Fact]
        public async Task TheConnectionTestFormConnectsToTheHostAndPortItHolds()
        {
            // BeginUseCase hands the config to _view. Each Connect sends it back, and the results
            // follow the Hostname and HostPort set on _view.
            var presenter = Attach(new HighlanderHomerunPresenter(_view) { startUpConfigDto = new HomerunConfig { CsbUrl = "https://broker.test" } });
            await presenter.BeginUseCase();
            // No host name has been set yet, so this gives the host error.
            await presenter.Connect(_view.Config);
            _view.Hostname = "localhost";
            // 70000 is above 65535, the highest port, so this gives the port error.
            _view.HostPort = "70000";
            await presenter.Connect(_view.Config);
            _view.HostPort = "4196";
            // A valid port gives the connecting status, then the route with a summary of host and
            // port.
            await presenter.Connect(_view.Config);

            Assert.Equal(new[] { "Status " + LocalizedStrings.HOMERUN_ERROR_HOST, "Status " + LocalizedStrings.HOMERUN_ERROR_PORT, "Status " + string.Format(LocalizedStrings.HOMERUN_CONNECTING, "localhost", 4196), "HomerunStreaming" }, _view.Calls);
            Assert.Equal(new object[] { "localhost", 4196 }, new object[] { _view.Summary.Host, _view.Summary.Port });
        }

        [Fact]
        public async Task EachDisconnectReasonGivesItsTextAndActions()
        {
            SignIn("alice");
            // Names of all LocalizedStrings properties, used to check that each message is text
            // and not a bare key name.
            var keys = typeof(LocalizedStrings).GetProperties().Select(p => p.Name).ToList();
            var messages = new Dictionary<DisconnectReason, string>();
            foreach (DisconnectReason reason in Enum.GetValues(typeof(DisconnectReason)))
            {
                var presenter = Attach(new SessionEndedPresenter(_sessionManager, new CobrandingInteractor(), _view));
                presenter.SetDisconnectReason(reason);
                await presenter.BeginUseCase();

                Assert.DoesNotContain(_view.Ended.LocalizedMessage, keys);
                messages[reason] = _view.Ended.LocalizedMessage;
                // Only the protocol-mismatch reason hides the reconnect button.
                Assert.Equal(reason == DisconnectReason.DCPCoIPProtocolMismatch, _view.Ended.ShouldHideReconnectButton);
                Assert.Equal("alice SLiad+ABC123", _view.Ended.UserName + " " + _view.Ended.CustomDescription);
            }

            Assert.Equal(LocalizedStrings.SESSION_ENDED_NETWORK, messages[DisconnectReason.DCNetworkConnectionLost]);
            // Exactly eight distinct texts appear across all reasons.
            Assert.Equal(8, messages.Values.Distinct().Count());
        }

        [Fact]
        public async Task TheDeviceDialogListsWhatThePluginsReportAndRedirectsTheChangedOnes()
        {
            // cam-1 starts out redirected and cam-2 does not.
            _view.Devices.Add(new DeviceRedirectionDTO { DeviceUniqueID = "cam-1", DeviceType = RedirectedDeviceType.Video, DeviceRedirectToRemote = true, Useable = true });
            _view.Devices.Add(new DeviceRedirectionDTO { DeviceUniqueID = "cam-2", DeviceType = RedirectedDeviceType.Video, Useable = true });
            var presenter = Attach(new DesktopDeviceRedirectionPresenter(_view, _view));
            // Starts the watcher and lists both cameras. With IsDriverInstalled false, the driver
            // install UI is shown.
            await presenter.BeginUseCase();
            _view.Devices.Add(new DeviceRedirectionDTO { DeviceUniqueID = "usb-1", DeviceType = RedirectedDeviceType.Storage, Useable = true });
            // Raises DeviceListChanged, and the presenter lists all three devices again.
            await _view.PlugIn();

            // Only changed devices are redirected: cam-1 turns off, cam-2 turns on, and usb-1
            // stays off and is skipped. cam-1 is logged before cam-2 although it is listed after
            // it.
            presenter.UpdateDeviceRedirectionState(new List<DeviceRedirectionDTO>
            {
                new DeviceRedirectionDTO { DeviceUniqueID = "usb-1", DeviceType = RedirectedDeviceType.Storage },
                new DeviceRedirectionDTO { DeviceUniqueID = "cam-2", DeviceType = RedirectedDeviceType.Video, DeviceRedirectToRemote = true },
                new DeviceRedirectionDTO { DeviceUniqueID = "cam-1", DeviceType = RedirectedDeviceType.Video }
            });
            // Disposing stops the watcher and removes the presenter's handler, which leaves
            // WatcherHandlers null.
            presenter.Dispose();

            Assert.Equal(new[] { "WatcherStart", "Listed cam-1,cam-2", "DriverUi True", "Listed cam-1,cam-2,usb-1", "DriverUi True", "Redirect cam-1 False", "Redirect cam-2 True", "WatcherStop" }, _view.Calls);
            Assert.Null(_view.WatcherHandlers);
        }

        private class Recorder : IPrepareWorkspacePresenterOutput, ISessionProvisionPresenterOutput, ISessionEndedPresenterOutput, IPrepareWorkspaceRouter, ISessionProvisionRouter,
            ISessionEndedRouter, IErrorRouter, IHighlanderHomerunPresenterOutput, IHighlanderHomerunRouter, IDesktopDeviceRedirectionPresenterOutput, IUsbDevicesWatcher, IRedirectableDevices
        {
            public List<string> Calls { get; } = new List<string>();
            /// <summary>
            /// The last values handed over by presenters, read by the tests or fed to the next
            /// presenter.
            /// </summary>
            public PreparedResource Prepared;
            public HighlanderResourceSummary Summary;
            public SessionEndedDto Ended;
            public ErrorContextDto Error;
            public HomerunConfig Config;
            /// <summary>
            /// Set to true to make NavigateToStreamingUseCase throw.
            /// </summary>
            public bool StreamingFails;
            public List<DeviceRedirectionDTO> Devices = new List<DeviceRedirectionDTO>();
            /// <summary>
            /// Holds the presenter's DeviceListChanged handlers; the event's add and remove write
            /// straight to it.
            /// </summary>
            public Func<Task> WatcherHandlers;

            public void SetRegistrationCode(string registrationCode) => Calls.Add("SetRegistrationCode " + registrationCode);
            public void SetUsername(string username) => Calls.Add("SetUsername " + username);
            public void SetTitle(string title) => Calls.Add("SetTitle " + title);
            public void SetCancelButton() => Calls.Add("SetCancelButton");
            public void ShowErrorWithoutRetry(string localizedMessage) { }
            public void ShowErrorWithRetry(string localizedMessage) { }
            public void SetMessage(string message) { }
            public void ShowErrorIcon() { }
            public void SetReconnectButton() { }
            public void SetLoginLink() { }
            public void SetChangeRegistrationLink() { }
            public void HideActionButtonsAndLinks() { }
            public void HideActionButton() { }
            public void SetWsAssets(PlatformWsAssetsDto assets) { }
            public void SetData(SessionEndedDto dto) => Ended = dto;

            public void NavigateToReconnectUseCase() => Calls.Add("Reconnect");
            public void NavigateToBeginPreSessionUseCase() => Calls.Add("BeginPreSession");
            public void NavigateToRegisterUseCase() => Calls.Add("Register");
            public void NavigateToErrorUseCase(ErrorContextDto context) { Calls.Add("Error " + context.Message); Error = context; }
            public void NavigateToSessionEndedUseCase() => Calls.Add("SessionEnded");
            public void NavigateToPcoipSessionProvisionUseCase(PcoipAllocatedResource resource) => Calls.Add("PcoipProvision");
            /// <summary>
            /// Logs WSP only when the prepared host is this machine's name.
            /// </summary>
            public void NavigateToHighlanderStreamingUseCase(PreparedHighlanderResource resource) => Calls.Add("Highlander " + (resource.Host == Environment.MachineName ? "WSP" : "?"));
            public void NavigateToSmartCardPinUseCase(BrokerAllocateResourceResponseDto resource) => Calls.Add("SmartCardPin " + resource.Protocol);

            public void NavigateToStreamingUseCase(PreparedResource resource)
            {
                Calls.Add("Streaming");
                // The throw expression fails the assignment after Streaming is logged, so Prepared
                // keeps its earlier value.
                Prepared = StreamingFails ? throw new InvalidOperationException("no session") : resource;
            }

            public void NavigateToReconnect() => Calls.Add("Reconnect");
            public void NavigateToLogin() => Calls.Add("Login");
            public void NavigateToRegistration() => Calls.Add("Registration");

            public void SetHomerunConfig(HomerunConfig homerunConfig) => Config = homerunConfig;
            public void SetStatus(string message) => Calls.Add("Status " + message);
            public string HostIP { get; set; }
            /// <summary>
            /// The tests set Hostname and HostPort between Connect calls.
            /// </summary>
            public string Hostname { get; set; }
            public string HostPort { get; set; }
            public void NavigateToHighlanderStreaming(HighlanderResourceSummary summary) { Calls.Add("HomerunStreaming"); Summary = summary; }

            public void PopulateDeviceList(List<DeviceRedirectionDTO> deviceList) => Calls.Add("Listed " + string.Join(",", deviceList.Select(d => d.DeviceUniqueID)));
            public void ShowDeviceDriverInstallUi(bool shouldShow) => Calls.Add("DriverUi " + shouldShow);
            public event Func<Task> DeviceListChanged { add => WatcherHandlers += value; remove => WatcherHandlers -= value; }
            /// <summary>
            /// Invokes the subscribed handlers as a plugged-in device would. With none subscribed,
            /// WatcherHandlers is null and this throws.
            /// </summary>
            public Task PlugIn() => WatcherHandlers();
            public void Start() => Calls.Add("WatcherStart");
            public void Stop() => Calls.Add("WatcherStop");
            public void Dispose() { }
            /// <summary>
            /// Returns a copy, so devices added later do not change a list already handed out.
            /// </summary>
            public Task<List<DeviceRedirectionDTO>> GetDevicesAsync() => Task.FromResult(Devices.ToList());
            /// <summary>
            /// Reports every redirection as successful.
            /// </summary>
            public bool SetRedirection(DeviceRedirectionDTO device) { Calls.Add($"Redirect {device.DeviceUniqueID} {device.DeviceRedirectToRemote}"); return true; }
            public bool IsDriverInstalled => false;
            public void InstallDriver() => Calls.Add("InstallDriver");
        }
    }
}
