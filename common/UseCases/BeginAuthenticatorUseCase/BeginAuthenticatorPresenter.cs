using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.Authenticate;
using WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.BeginAuthenticatorUseCase
{
    /// <summary>
    /// The first page of the sign-in helper process: takes up the saved current registration and
    /// opens the web sign-in page in helper mode (its start config is an AuthProcessConfig). If
    /// that fails, the error page offers nothing: closing the window ends the helper, and the main
    /// process shows its own error page.
    /// </summary>
    public class BeginAuthenticatorPresenter : PresenterBase<IBeginAuthenticatorPresenterOutput>, IBeginAuthenticatorPresenterInput
    {
        private readonly IAuthenticateRouter _router;
        private readonly ISessionManager _sessionManager;
        private readonly ISettingsInteractor _settings;
        private readonly IRegistrationGateway _registrationGateway;
        private readonly ICobrandingInteractor _cobranding;

        public BeginAuthenticatorPresenter(IAuthenticateRouter router, ISessionManager sessionManager, ISettingsInteractor settings,
            IRegistrationGateway registrationGateway, ICobrandingInteractor cobranding)
        {
            _router = router;
            _sessionManager = sessionManager;
            _settings = settings;
            _registrationGateway = registrationGateway;
            _cobranding = cobranding;
        }

        public StartUpConfigDto StartUpConfigDto { get; set; }

        public override async Task BeginUseCase()
        {
            Output.SetTitle(LocalizedStrings.SIGN_IN_PREPARING);
            var (session, error) = await SavedSession.GetOrRestoreAsync(_sessionManager, _settings, _registrationGateway, _cobranding);
            if (session == null)
            {
                _router.NavigateToErrorUseCase(new ErrorContextDto { Message = error?.Message ?? LocalizedStrings.SIGN_IN_REGISTRATION_UNKNOWN });
                return;
            }

            _router.NavigateToWarpDrive(new WarpDriveAuthenticationMethod(), StartUpConfigDto);
        }
    }
}
