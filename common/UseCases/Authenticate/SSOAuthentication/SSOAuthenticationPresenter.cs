/*
 * Runs a single sign-on in the system browser as a series of attempts. StartAttempt makes a fresh
 * state value, asks the gateway for a sign-in URL that carries it, and starts a one-shot timer.
 * EndAttempt clears the state, disposes the timer and asks the output to clean up its sign-in
 * resources. Every way out (time-out, retry, registration change, error page, result, Dispose)
 * ends the attempt first, so CompleteUseCaseAsync takes at most one result per attempt. A redeemed
 * code goes to SignInCompletion, and Dispose removes the language handler that BeginUseCase adds.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.Services.Metrics;
using WorkSpacesClient.Common.Services.TimerService;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.Authenticate.SSOAuthentication
{
    /// <summary>
    /// Single sign-on in the system browser. Each attempt has a new state value; only a result
    /// carrying it is taken, and its code is redeemed with the sign-in service.
    /// </summary>
    public class SSOAuthenticationPresenter : PresenterBase<ISSOAuthenticationPresenterOutput>, ISSOAuthenticationPresenterInput
    {
        /// <summary>
        /// How long an attempt may stay open before the output is told to show the time-out error.
        /// </summary>
        public static readonly TimeSpan SignInTimeout = TimeSpan.FromMinutes(10);

        private readonly IAuthenticateRouter _router;
        private readonly ISessionManager _sessionManager;
        private readonly IStateManager _stateManager;
        private readonly ISignInGateway _signInGateway;
        private readonly ICobrandingInteractor _cobranding;
        private readonly ITimerService _timerService;
        private IDisposable _timer;
        /// <summary>
        /// The state value of the open attempt. It is null while no attempt is open, so any result
        /// that arrives then is ignored.
        /// </summary>
        private string _state;

        public SSOAuthenticationPresenter(IAuthenticateRouter router, ISessionManager sessionManager, IStateManager stateManager,
            ISignInGateway signInGateway, ICobrandingInteractor cobranding, ITimerService timerService)
        {
            _router = router;
            _sessionManager = sessionManager;
            _stateManager = stateManager;
            _signInGateway = signInGateway;
            _cobranding = cobranding;
            _timerService = timerService;
        }

        private Registration Registration => _sessionManager.CurrentSession.RegistrationCode;

        public void Initialise(SSOAuthenticationMethod method, StartUpConfigDto startUpConfigDto)
        {
            // The method carries nothing this page needs; the session holds the registration.
        }

        public override Task BeginUseCase()
        {
            // The cached co-branding assets come first, then the registration's own, then an empty
            // set. The second argument is passed as null.
            Output.SetCobrandingAssets(_cobranding.GetCachedAssets() ?? Registration.Assets ?? new PlatformWsAssetsDto(), null);
            LocalizedStrings.LocalizationManager.PropertyChanged += OnLanguageChanged;
            StartAttempt();
            Output.UncloakPage();
            return Task.CompletedTask;
        }

        public void NavigateToPageLoadedTimeOutErrorPage()
        {
            EndAttempt();
            Output.AuthFailed(LocalizedStrings.SIGN_IN_PAGE_TIMED_OUT);
        }

        public void SelectRegistrationCode()
        {
            EndAttempt();
            _router.NavigateToRegisterUseCase();
        }

        public void Retry()
        {
            EndAttempt();
            // Ending first drops the old state and timer, so a late result or time-out from the
            // previous attempt is not taken.
            StartAttempt();
        }

        public void NavigateToGenericErrorUserCase()
        {
            EndAttempt();
            _router.NavigateToErrorUseCase(new ErrorContextDto { Message = LocalizedStrings.SIGN_IN_FAILED, CanRetry = true, CanChangeRegistration = true });
        }

        public async Task CompleteUseCaseAsync(string authState, string authCode)
        {
            // A result is taken only while an attempt is open and only with its exact state. For
            // example, after Retry a result with the earlier state is logged and dropped.
            if (_state == null || authState != _state)
            {
                Log.Warning("Ignored a single sign-on result for another sign-in");
                return;
            }

            // Ending the attempt before the await clears the state. A second delivery of the same
            // result then fails the check above while the code is still being redeemed.
            EndAttempt();
            Output.BringToFront();
            SignInResult result;
            try
            {
                result = await _signInGateway.RedeemSsoCodeAsync(Registration, authCode);
            }
            catch (Exception e)
            {
                Log.Error("The sign-in service could not be reached", e);
                Output.AuthFailed(LocalizedStrings.SIGN_IN_SERVICE_UNAVAILABLE);
                return;
            }

            // A null result means the service refused the code. The exception path above covers
            // the case where the service could not be reached.
            if (result == null)
            {
                Metric.Emit(Operation.Login, MetricResult.Failure);
                Output.AuthFailed(LocalizedStrings.SIGN_IN_REFUSED);
                return;
            }

            SignInCompletion.Complete(_sessionManager, _stateManager, _router, result.UserName, null, result.AuthCode);
        }

        public override void Dispose()
        {
            EndAttempt();
            LocalizedStrings.LocalizationManager.PropertyChanged -= OnLanguageChanged;
            base.Dispose();
        }

        private void StartAttempt()
        {
            // Format "N" gives 32 hex digits without hyphens, a new value for every attempt.
            _state = Guid.NewGuid().ToString("N");
            Output.SetSignInUrl(_signInGateway.GetSsoSignInUrl(Registration, _state));
            _timer = _timerService.RunOnce(SignInTimeout, () =>
            {
                // The timer fires later on its own thread, so it checks that the page has not been
                // disposed before using Output.
                if (!IsDisposed)
                {
                    Output.ShowTimeOutError();
                }
            });
        }

        /// <summary>
        /// After this no result of the attempt is taken.
        /// </summary>
        private void EndAttempt()
        {
            _state = null;
            _timer?.Dispose();
            _timer = null;
            // The null-conditional call skips the clean-up when no output is attached.
            Output?.CleanAuthResources();
        }

        private void OnLanguageChanged(object sender, PropertyChangedEventArgs e)
        {
            Output.LanguageChanged(sender, e);
        }
    }
}
