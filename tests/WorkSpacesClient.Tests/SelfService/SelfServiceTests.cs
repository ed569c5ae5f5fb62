/*
 * Tests the self-service presenters for reboot, rebuild, compute type, disk size, running mode and
 * workspace details against BrokerStandIn and a session signed in as alice. A nested Recorder is
 * attached as every presenter's output, and also as its router where one is taken, and logs calls
 * as strings in order. The tests then read the broker's desktop to confirm that each action took
 * effect. FixedBroker takes the broker's place where a test needs chosen disk sizes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ServiceStandIn;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.ChangeComputeTypeUseCase;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.RebootPresenter;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.RebuildPresenter;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.WorkspaceInfoUseCase;
using Xunit;

namespace WorkSpacesClient.Tests.SelfService
{
    public class SelfServiceTests
    {
        private readonly BrokerStandIn _broker = new BrokerStandIn();
        private readonly SessionManager _sessionManager = new SessionManager();
        /// <summary>
        /// The nested non-generic Recorder. The generic Recorder&lt;T&gt; has a different arity, so
        /// the two names do not clash.
        /// </summary>
        private readonly Recorder _view = new Recorder();

        public SelfServiceTests()
        {
            // Runs once per test, because xUnit makes a new instance for each.
            SignIn("alice");
        }

        /// <summary>
        /// A new interactor on each read, all sharing the same broker and session.
        /// </summary>
        private SelfServiceInteractor Interactor => new SelfServiceInteractor(_broker, _sessionManager);

        private Task<WorkspaceDescription> Desktop() => _broker.DescribeWorkspaceAsync(_sessionManager.CurrentSession.CachedAuthCode);

        /// <summary>
        /// Replaces the current session. By default the auth code is one that AuthCodes issues for
        /// the user; a made-up code makes the broker refuse the sign-in.
        /// </summary>
        private void SignIn(string user, string authCode = null)
        {
            var session = new Session
            {
                CachedUsername = user,
                CachedAuthCode = authCode ?? AuthCodes.Issue(user),
                RegistrationCode = new Registration { Code = "SLiad+ABC123", Region = new Region("eu-west-1") }
            };
            // Read back by the workspace details test.
            session.SessionIds.Add("session-1");
            _sessionManager.CurrentSession = session;
        }

        /// <summary>
        /// SetPresenterOutput is bound at run time because each presenter takes a different output
        /// interface and _view implements them all. A presenter without a matching method throws at
        /// run time.
        /// </summary>
        private T Attach<T>(T presenter)
        {
            ((dynamic)presenter).SetPresenterOutput(_view);
            return presenter;
        }

        [Fact]
        public async Task RebootAndRebuildReachTheBrokerAndCloseTheDialogOrShowItsRefusal()
        {
            // The reboot is accepted: the dialog closes and the desktop is rebooting.
            Attach(new RebootPresenter(Interactor)).Reboot();
            Assert.Equal(WorkspaceState.REBOOTING, (await Desktop()).State);
            // Refused while the desktop is rebooting, which gives the busy error.
            Attach(new RebuildPresenter(Interactor)).Rebuild();
            // After one more desktop read, the next rebuild is accepted, as the expected calls
            // show.
            await Desktop();
            Attach(new RebuildPresenter(Interactor)).Rebuild();
            Assert.Equal(WorkspaceState.REBUILDING, (await Desktop()).State);
            // An unissued code makes the reboot fail with the sign-in error.
            SignIn("alice", "a-code-nobody-issued");
            Attach(new RebootPresenter(Interactor)).Reboot();

            // Errors with retry are not recorded, so only errors without retry appear.
            Assert.Equal(new[] { "Close", "Error " + LocalizedStrings.SELF_SERVICE_ERROR_BUSY, "Close", "Error " + LocalizedStrings.SELF_SERVICE_ERROR_SIGN_IN }, _view.Calls);
        }

        [Fact]
        public async Task TheChosenComputeTypeIsSentByItsFullName()
        {
            var presenter = Attach(new ChangeComputeTypePresenter(Interactor));
            await presenter.BeginUseCase();

            // The list holds full names, while the current type is given by its short name.
            Assert.Equal("SetComputeTypeList general.small,general.medium,general.large,general.xlarge,graphics.large current=Medium", _view.Calls[0]);
            Assert.Equal("Large", presenter.GetShortComputeType("general.large"));
            Assert.Equal("2 vCPU, 8 GB memory", presenter.GetComputeTypeDescription("general.large"));

            // Sent by its full name, which the broker's desktop then holds.
            presenter.ChangeComputeType("general.large");

            Assert.Equal("CloseDialog", _view.Calls[1]);
            Assert.Equal("general.large", (await Desktop()).ComputeType);
        }

        [Fact]
        public async Task AnIncreasedDiskIsConfirmedThroughTheRouter()
        {
            // _view is also the router, and the router receives the confirmation page.
            var presenter = Attach(new IncreaseVolumeSizePresenter(Interactor, _view));
            await presenter.BeginUseCase();
            presenter.IncreaseVolumeSize();

            // Root is 80 GiB and user is 50 GiB. Drive C is offered from 80 to 175, and after the
            // dialog closes the router confirms that change.
            Assert.Equal(new[] { "SetCurrentVolumeSizes 80 50", "SetNewVolumeSize C 80 175", "CloseDialog", "ShowConfirmationPage C 80 175" }, _view.Calls);
            Assert.Equal(175, (await Desktop()).RootVolumeSizeGib);
        }

        /// <summary>
        /// With root already at 175, drive D is offered from 50 to 100. With the user drive at
        /// 2000, no larger step is offered.
        /// </summary>
        [Theory]
        [InlineData(175, 50, "SetNewVolumeSize D 50 100")]
        [InlineData(175, 2000, "SetMaximumUserVolumeSizeUi")]
        public async Task TheRootDriveGrowsToItsLargestStepBeforeTheUserDrive(int root, int user, string offer)
        {
            // FixedBroker accepts actions without changing its desktop, so the offer depends only
            // on these sizes.
            var broker = new FixedBroker { Desktop = new WorkspaceDescription { RootVolumeSizeGib = root, UserVolumeSizeGib = user } };
            var presenter = Attach(new IncreaseVolumeSizePresenter(new SelfServiceInteractor(broker, _sessionManager), _view));
            await presenter.BeginUseCase();
            presenter.IncreaseVolumeSize();

            Assert.Equal(offer, _view.Calls[1]);
            // At the maximum there are two calls: the current sizes and the maximum notice.
            // Otherwise there are four: the sizes, the offer, the dialog closing and the
            // confirmation page.
            Assert.Equal(offer == "SetMaximumUserVolumeSizeUi" ? 2 : 4, _view.Calls.Count);
        }

        [Fact]
        public async Task ASwitchedRunningModeIsFollowedUntilItArrives()
        {
            var presenter = Attach(new SwitchRunningModePresenter(Interactor, _view));
            await presenter.BeginUseCase();
            // The dialog closes and the transition page shows, but the broker still reports
            // AUTO_STOP until the transition presenter follows the change.
            presenter.SwitchRunningMode(RunningMode.ALWAYS_ON);

            Assert.Equal(new[] { "SetRunningModeList AUTO_STOP,ALWAYS_ON current=AUTO_STOP", "CloseDialog", "ShowTransitionPage ALWAYS_ON" }, _view.Calls);
            Assert.Equal(RunningMode.AUTO_STOP, (await Desktop()).RunningMode);

            var transition = Attach(new SwitchRunningModeTransitionPresenter(Interactor, TimeSpan.FromMilliseconds(1), TimeSpan.FromSeconds(10)));
            transition.SetNewRunningMode(RunningMode.ALWAYS_ON);
            await transition.BeginUseCase();

            // Index 3 comes after the three calls from the switch dialog.
            Assert.Equal("ShowSuccess", _view.Calls[3]);
            Assert.Equal(RunningMode.ALWAYS_ON, (await Desktop()).RunningMode);
        }

        [Fact]
        public async Task TheTransitionFailsOnTimeOutAndStaysSilentOnceCancelled()
        {
            Attach(new SwitchRunningModePresenter(Interactor, _view)).SwitchRunningMode(RunningMode.ALWAYS_ON);
            // With a zero second span, this transition ends in ShowError.
            var timedOut = Attach(new SwitchRunningModeTransitionPresenter(Interactor, TimeSpan.FromMilliseconds(1), TimeSpan.Zero));
            timedOut.SetNewRunningMode(RunningMode.ALWAYS_ON);
            await timedOut.BeginUseCase();

            var cancelled = Attach(new SwitchRunningModeTransitionPresenter(Interactor, TimeSpan.FromSeconds(10), TimeSpan.FromMinutes(1)));
            cancelled.SetNewRunningMode(RunningMode.ALWAYS_ON);
            // Started and cancelled before it is awaited. It then reports neither success nor
            // error.
            var polling = cancelled.BeginUseCase();
            cancelled.CancelPolling();
            await polling;

            Assert.Equal(new[] { "CloseDialog", "ShowTransitionPage ALWAYS_ON", "ShowError" }, _view.Calls);
        }

        [Fact]
        public async Task TheDetailsJoinTheBrokersDesktopAndThisSession()
        {
            await Attach(new WorkspaceInfoPresenter(Interactor, _sessionManager)).BeginUseCase();

            var info = _view.Info;
            // Username, registration code, region and session ids come from the session; the other
            // values come from the broker's desktop.
            Assert.Equal(new object[] { "alice", "SLiad+ABC123", "eu-west-1", "alice-desktop", "ws-4k7q2m9x", "Medium", "Available", StatusColor.GREEN, Protocols.WSP, "session-1" },
                new object[] { info.Username, info.RegCode, info.Region, info.WorkspaceName, info.WorkspaceId, info.ComputeType, info.Status, info.StatusColor, info.protocol, string.Join(",", info.SessionIds) });
        }

        /// <summary>
        /// Returns one fixed desktop, accepts any resource action without changing it, and throws
        /// on allocation.
        /// </summary>
        private class FixedBroker : IWsBrokerGateway
        {
            public WorkspaceDescription Desktop { get; set; }

            public Task<WorkspaceDescription> DescribeWorkspaceAsync(string authCode) => Task.FromResult(Desktop);

            public Task PerformResourceActionAsync(string authCode, ResourceActionRequest request) => Task.CompletedTask;

            public Task<BrokerAllocateResourceResponseDto> AllocateResourceAsync(string authCode, string workspaceId) => throw new NotSupportedException();
        }

        private class Recorder : IRebootPresenterOutput, IRebuildPresenterOutput, IChangeComputeTypePresenterOutput,
            IIncreaseVolumeSizePresenterOutput, IIncreaseVolumeSizeRouter, ISwitchRunningModePresenterOutput, ISwitchRunningModeRouter,
            ISwitchRunningModeTransitionPresenterOutput, IWorkspaceInfoPresenterOutput
        {
            public List<string> Calls { get; } = new List<string>();

            /// <summary>
            /// Keeps the last details DTO instead of logging it.
            /// </summary>
            public WorkspaceInfoDto Info { get; private set; }

            public void ShowErrorWithoutRetry(string localizedMessage) => Calls.Add("Error " + localizedMessage);

            public void ShowErrorWithRetry(string localizedMessage) { }

            public void Close() => Calls.Add("Close");

            public void CloseDialog() => Calls.Add("CloseDialog");

            public void SetComputeTypeList(List<string> list, string current) => Calls.Add($"SetComputeTypeList {string.Join(",", list)} current={current}");

            public void SetCurrentVolumeSizes(string root, string user) => Calls.Add($"SetCurrentVolumeSizes {root} {user}");

            public void SetNewVolumeSize(string drive, string oldSize, string newSize) => Calls.Add($"SetNewVolumeSize {drive} {oldSize} {newSize}");

            public void SetMaximumUserVolumeSizeUi() => Calls.Add("SetMaximumUserVolumeSizeUi");

            /// <summary>
            /// The drive value prints by its name, C or D, in the recorded string.
            /// </summary>
            public void ShowConfirmationPage(IncreaseVolumeSizePresenter.DriveToIncrease drive, string oldSize, string newSize) => Calls.Add($"ShowConfirmationPage {drive} {oldSize} {newSize}");

            public void SetRunningModeList(List<string> list, RunningMode current) => Calls.Add($"SetRunningModeList {string.Join(",", list)} current={current}");

            public void ShowTransitionPage(RunningMode mode) => Calls.Add($"ShowTransitionPage {mode}");

            public void ShowError() => Calls.Add("ShowError");

            public void ShowSuccess() => Calls.Add("ShowSuccess");

            public void SetWorkspaceInfo(WorkspaceInfoDto dto) => Info = dto;
        }
    }
}
