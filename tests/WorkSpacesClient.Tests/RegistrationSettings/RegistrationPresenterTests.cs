/*
 * Drives the registration presenter with this class as its output and router, and in two tests
 * also as its gateway. Every call is appended to _calls in order, so one assertion checks both
 * sequence and content. Settings live in a per-test file. The shared session, state and branding
 * objects show what a successful submit changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ServiceStandIn;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;
using Xunit;

namespace WorkSpacesClient.Tests.RegistrationSettings
{
    public class RegistrationPresenterTests : IRegistrationPresenterOutput, IRegistrationRouter, IRegistrationGateway
    {
        // Codes of the stand-in's Data/registrations.json.
        private const string SavedCode = "EAST1+K7QX2M";
        private const string NewCode = "WEST2+R4TN8P";

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own path and starts
        /// with no saved registrations.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "settings.json");
        private readonly List<object> _calls = new List<object>();
        private readonly SessionManager _sessions = new SessionManager();
        private readonly StateManager _states = new StateManager();
        private readonly CobrandingInteractor _branding = new CobrandingInteractor();
        /// <summary>
        /// What GetRegistrationAsync returns when the presenter is built with this class as
        /// gateway: a throwing lambda or a pending task.
        /// </summary>
        private Func<Task<Registration>> _answer;
        private int _lookups;

        [Fact]
        public async Task ASavedCodeIsListedAndAValidCodeIsSavedAndRoutedOnward()
        {
            // Saved before the presenter is created, so BeginUseCase lists it.
            new SettingsInteractor(_file).SaveCurrentRegistration(new RegistrationPersistenceDto { RegistrationCode = SavedCode, CustomDescription = "Office" });
            var presenter = NewPresenter(new RegistrationService());
            presenter.StartUpConfigDto = new StartUpConfigDto();

            await presenter.BeginUseCase();
            // The input is padded and lower-case. The assertions expect it saved as NewCode, so
            // the text is trimmed and upper-cased before lookup.
            await presenter.SubmitRegistration(" west2+r4tn8p ");
            // Snapshot between the two submits, after the new code has been saved.
            var saved = new SettingsInteractor(_file).GetRegistrations();
            await presenter.SubmitRegistration(SavedCode);

            // First one list entry, since a single saved code joins to just SavedCode. Then one
            // navigation per successful submit, each with a new session and the same startup
            // config.
            Assert.Equal(new object[] { SavedCode, (true, presenter.StartUpConfigDto), (true, presenter.StartUpConfigDto) }, _calls);
            Assert.Equal(new[] { NewCode, SavedCode }, saved.Select(r => r.RegistrationCode));
            Assert.Equal("us-west-2", saved[0].RegionName);
            // Resubmitting the saved code keeps its custom description.
            Assert.Equal("Office", new SettingsInteractor(_file).GetRegistrations()[0].CustomRegistrationData());
            Assert.Equal(SavedCode, _sessions.CurrentSession.RegistrationCode.Code);
            Assert.True(_states.WorkspaceAppStates[WorkspaceAppState.Registered]);
            Assert.NotNull(_branding.GetCachedAssets());
        }

        [Fact]
        public async Task AnUnknownCodeOrAnUnreachableServiceShowsAnErrorAndSavesNothing()
        {
            await NewPresenter(new RegistrationService()).SubmitRegistration("NOPE+000000");
            // This is a gateway failure rather than an unknown code, so the error offers retry.
            _answer = () => throw new IOException("unreachable");
            await NewPresenter(this).SubmitRegistration(NewCode);

            Assert.Equal(new object[] { (false, LocalizedStrings.REGISTRATION_CODE_INVALID), (true, LocalizedStrings.REGISTRATION_SERVICE_UNREACHABLE) }, _calls);
            Assert.Empty(new SettingsInteractor(_file).GetRegistrations());
            Assert.Null(_sessions.CurrentSession);
            Assert.False(_states.WorkspaceAppStates[WorkspaceAppState.Registered]);
        }

        [Fact]
        public async Task ASubmitWhileAnotherRunsIsDropped()
        {
            var answer = new TaskCompletionSource<Registration>();
            _answer = () => answer.Task;
            var presenter = NewPresenter(this);

            // Not awaited: the lookup stays pending on the completion source while the second
            // submit runs.
            var first = presenter.SubmitRegistration(NewCode);
            await presenter.SubmitRegistration(NewCode);
            // Completes the first lookup with a real registration; the dropped submit has already
            // returned by then.
            answer.SetResult(await new RegistrationService().GetRegistrationAsync(NewCode));
            await first;

            // The dropped submit made no lookup and no output or router call.
            Assert.Equal(1, _lookups);
            Assert.Single(_calls);
        }

        private RegistrationPresenter NewPresenter(IRegistrationGateway gateway)
        {
            var presenter = new RegistrationPresenter(gateway, new SettingsInteractor(_file), _sessions, _branding, _states, this);
            presenter.SetPresenterOutput(this);
            return presenter;
        }

        public Task<Registration> GetRegistrationAsync(string code)
        {
            _lookups++;
            // A throwing _answer throws here synchronously, not as a faulted task.
            return _answer();
        }

        /// <summary>
        /// Recorded as one comma-joined string of codes.
        /// </summary>
        public void SetRegistrationList(IEnumerable<RegistrationPersistenceDto> codes) => _calls.Add(string.Join(",", codes.Select(c => c.RegistrationCode)));

        public void ShowErrorWithoutRetry(string message) => _calls.Add((false, message));

        public void ShowErrorWithRetry(string message) => _calls.Add((true, message));

        public void NavigateToBeginPresessionUseCase(bool newSession, StartUpConfigDto dto) => _calls.Add((newSession, dto));

        public void SetWsAssets(PlatformWsAssetsDto assets) => _calls.Add(assets);

        public void LanguageChanged(object sender, EventArgs args) => _calls.Add(args);
    }
}
