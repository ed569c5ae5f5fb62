/*
 * Prepares signing in. It shows a preparing title, then restores the saved session. A restore
 * error leads to the error page, and a missing session leads to registration. With a session,
 * credentials handed in through SetWarpDriveAuthInfo are cached, and otherwise the session's
 * credentials are cleared. The Authenticated state follows that choice, and then the
 * authentication page opens with the session's methods.
 */
using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.Authenticate;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase
{
    /// <summary>
    /// The step before signing in: makes sure there is a session for the current registration,
    /// then opens the sign-in page its registration calls for. Credentials handed in (a new
    /// sign-in) are kept; without them the sign-in starts from nothing.
    /// </summary>
    public class BeginPreSessionPresenter : PresenterBase<IBeginPreSessionPresenterOutput>, IBeginPreSessionPresenterInput
    {
        private readonly IBeginPreSessionRouter _router;
        private readonly IAuthenticateManager _authenticateManager;
        private readonly ISessionManager _sessionManager;
        private readonly IStateManager _stateManager;
        private readonly ISettingsInteractor _settings;
        private readonly IRegistrationGateway _registrationGateway;
        private readonly ICobrandingInteractor _cobranding;
        /// <summary>
        /// Null unless SetWarpDriveAuthInfo was called before BeginUseCase. It decides between
        /// caching and clearing credentials.
        /// </summary>
        private WarpdriveSuccessAuthCredentials _credentials;

        public BeginPreSessionPresenter(IBeginPreSessionRouter router, IAuthenticateManager authenticateManager, ISessionManager sessionManager,
            IStateManager stateManager, ISettingsInteractor settings, IRegistrationGateway registrationGateway, ICobrandingInteractor cobranding)
        {
            _router = router;
            _authenticateManager = authenticateManager;
            _sessionManager = sessionManager;
            _stateManager = stateManager;
            _settings = settings;
            _registrationGateway = registrationGateway;
            _cobranding = cobranding;
        }

        public StartUpConfigDto StartUpConfigDto { get; set; }

        public void SetWarpDriveAuthInfo(WarpdriveSuccessAuthCredentials wsc)
        {
            _credentials = wsc;
        }

        public override async Task BeginUseCase()
        {
            Output.SetTitle(LocalizedStrings.SIGN_IN_PREPARING);
            var (session, error) = await SavedSession.GetOrRestoreAsync(_sessionManager, _settings, _registrationGateway, _cobranding);
            // The error is checked before the session, so a restore error goes to the error page
            // even if a session also came back.
            if (error != null)
            {
                _router.NavigateToErrorUseCase(error);
                return;
            }

            if (session == null)
            {
                _router.NavigateToRegisterUseCase();
                return;
            }

            if (_credentials != null)
            {
                session.CacheCredentials(_credentials.UserName, _credentials.Password, _credentials.AuthCode);
            }
            else
            {
                session.ClearCredentials();
            }

            // Authenticated is set true only when credentials were cached and false otherwise, so
            // a stale signed-in state does not survive.
            _stateManager.UpdateState(WorkspaceAppState.Authenticated, _credentials != null);

            // StartUpConfigDto is passed on unchanged, so the sign-in page sees the same start
            // config.
            _router.NavigateToAuthenticationUseCase(_authenticateManager.GetAuthenticationMethods(session), StartUpConfigDto);
        }
    }
}
