/*
 * BeginUseCase fills the page with the saved codes and any cached co-branding assets, and
 * subscribes the output to language changes, which Dispose undoes. SubmitRegistration lets one
 * submission run at a time and hands the trimmed code to RegisterAsync. RegisterAsync asks the
 * registration gateway, saves the code in the settings, puts a new session in the session manager,
 * caches the assets, marks the app Registered and routes to the pre-session step.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.RegistrationUseCase
{
    /// <summary>
    /// The registration page: lists the saved codes, resolves a submitted code through the
    /// registration service, makes a known code the current registration and moves on to sign-in.
    /// </summary>
    public class RegistrationPresenter : PresenterBase<IRegistrationPresenterOutput>, IRegistrationPresenterInput
    {
        private readonly IRegistrationGateway _registrationGateway;
        private readonly ISettingsInteractor _settingsInteractor;
        private readonly ISessionManager _sessionManager;
        private readonly ICobrandingInteractor _cobrandingInteractor;
        private readonly IStateManager _stateManager;
        private readonly IRegistrationRouter _router;

        /// <summary>
        /// Holds the delegate added in BeginUseCase, so Dispose removes that same one.
        /// </summary>
        private PropertyChangedEventHandler _languageChangedHandler;
        /// <summary>
        /// 1 while a submission runs, 0 otherwise; an int so that Interlocked can swap it.
        /// </summary>
        private int _isSubmitting;

        public RegistrationPresenter(
            IRegistrationGateway registrationGateway,
            ISettingsInteractor settingsInteractor,
            ISessionManager sessionManager,
            ICobrandingInteractor cobrandingInteractor,
            IStateManager stateManager,
            IRegistrationRouter router)
        {
            _registrationGateway = registrationGateway;
            _settingsInteractor = settingsInteractor;
            _sessionManager = sessionManager;
            _cobrandingInteractor = cobrandingInteractor;
            _stateManager = stateManager;
            _router = router;
        }

        /// <summary>
        /// How the client was started; handed on to sign-in unchanged.
        /// </summary>
        public StartUpConfigDto StartUpConfigDto { get; set; }

        public override Task BeginUseCase()
        {
            PopulateRegistrationCodeList();

            var assets = _cobrandingInteractor.GetCachedAssets();
            if (assets != null)
            {
                Output.SetWsAssets(assets);
            }

            _languageChangedHandler = Output.LanguageChanged;
            LocalizedStrings.LocalizationManager.PropertyChanged += _languageChangedHandler;
            return Task.CompletedTask;
        }

        public void PopulateRegistrationCodeList()
        {
            Output.SetRegistrationList(_settingsInteractor.GetRegistrations());
        }

        public async Task SubmitRegistration(string regCode)
        {
            // The page re-enables its button whatever the outcome, so a second submit while one is
            // still running is dropped here.
            if (Interlocked.Exchange(ref _isSubmitting, 1) == 1)
            {
                // Example: a second click while the first lookup is still awaited finds 1 and
                // returns at once, and its code is dropped.
                return;
            }

            try
            {
                // The code is trimmed here, so "  AB12 " is looked up as "AB12".
                await RegisterAsync(regCode?.Trim()).ConfigureAwait(false);
            }
            finally
            {
                // Reset in finally, so a submission that fails or throws still lets the next one
                // through.
                Interlocked.Exchange(ref _isSubmitting, 0);
            }
        }

        public override void Dispose()
        {
            LocalizedStrings.LocalizationManager.PropertyChanged -= _languageChangedHandler;
            base.Dispose();
        }

        private async Task RegisterAsync(string regCode)
        {
            // A null, empty or all-space code never reaches the service.
            if (string.IsNullOrEmpty(regCode))
            {
                Output.ShowErrorWithoutRetry(LocalizedStrings.REGISTRATION_CODE_INVALID);
                return;
            }

            Registration registration;
            try
            {
                registration = await _registrationGateway.GetRegistrationAsync(regCode).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Any failure of the lookup is shown as unreachable and may be retried, unlike an
                // unknown code.
                Log.Error($"The registration service could not be reached: {ex.Message}");
                Output.ShowErrorWithRetry(LocalizedStrings.REGISTRATION_SERVICE_UNREACHABLE);
                return;
            }

            if (registration == null)
            {
                // A null answer means the code is unknown, which another try will not change.
                Log.Info("The registration service knows no such registration code.");
                Output.ShowErrorWithoutRetry(LocalizedStrings.REGISTRATION_CODE_INVALID);
                return;
            }

            // The service's form of the code is preferred; the typed one is used only when the
            // service returns none.
            var code = registration.Code ?? regCode;
            var saved = _settingsInteractor.GetRegistrations();
            // Compared without case against the current session's code; no session or no
            // registration counts as new. Example: current "ab12" and submitted "AB12" give false.
            var isNewSession = !string.Equals(_sessionManager.CurrentSession?.RegistrationCode?.Code, code, StringComparison.OrdinalIgnoreCase);
            // An existing saved entry with the same code keeps its custom description.
            var entry = new RegistrationPersistenceDto
            {
                RegistrationCode = code,
                CustomDescription = saved.FirstOrDefault(r => string.Equals(r.RegistrationCode, code, StringComparison.OrdinalIgnoreCase))?.CustomDescription,
                RegionName = registration.Region?.Name
            };

            // With list saving on, the entry is saved as the current registration; with it off,
            // the saved list is replaced by this one entry.
            if (_settingsInteractor.IsSaveRegistrationList)
            {
                _settingsInteractor.SaveCurrentRegistration(entry);
            }
            else
            {
                _settingsInteractor.SaveRegistrations(new[] { entry });
            }

            // The new session carries only the registration, so the previous session's cached auth
            // code and session ids do not carry over.
            _sessionManager.CurrentSession = new Session { RegistrationCode = registration };
            _cobrandingInteractor.CacheAssets(registration.Assets);
            // Registered is the flag MenuInteractor reads to show the registration items.
            _stateManager.UpdateState(WorkspaceAppState.Registered, true);
            // Navigation comes last, after settings, session, assets and state have all been
            // updated.
            _router.NavigateToBeginPresessionUseCase(isNewSession, StartUpConfigDto);
        }
    }
}
