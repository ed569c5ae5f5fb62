/*
 * Drives the web sign-in page one load at a time. LoadPage resets the flags, applies the proxy,
 * loads the login URL and restarts a 30-second page-load timer. The first navigation that is not
 * the callback counts as the page answering and stops that timer. ShouldStopNavigating refuses the
 * callback itself, and WebPageNavigating starts CompleteAsync for it at most once, until Fail or
 * the next LoadPage opens it again. _pageResponded and _completing are shared with the timer
 * thread and the navigation callbacks, so they are only read and written under _lock.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Security;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using WorkSpacesClient.Common.Constants;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.Services.Metrics;
using WorkSpacesClient.Common.Services.TimerService;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.Authenticate.WarpDriveAuthentication
{
    /// <summary>
    /// The sign-in web page, shared by the Chromium and WebView pages. It loads the directory's
    /// sign-in page and waits for the navigation to the callback address, whose query carries the
    /// user's name and password; the sign-in service turns them into an auth code. In the sign-in
    /// helper process the credentials go to the main process; otherwise the session takes them
    /// and the workspace is prepared.
    /// </summary>
    public class WarpDriveAuthenticationPresenter : PresenterBase<IWarpDriveAuthenticationPresenterOutput>, IWarpDriveAuthenticationPresenterInput
    {
        /// <summary>
        /// Time the sign-in page has to make its first navigation before the time-out error is
        /// shown.
        /// </summary>
        public static readonly TimeSpan PageLoadTimeout = TimeSpan.FromSeconds(30);

        private readonly IAuthenticateRouter _router;
        private readonly ISessionManager _sessionManager;
        private readonly IStateManager _stateManager;
        private readonly ISettingsInteractor _settings;
        private readonly ISignInGateway _signInGateway;
        private readonly ICobrandingInteractor _cobranding;
        private readonly IDevice _device;
        private readonly ITimerService _timerService;
        private readonly object _lock = new object();
        private StartUpConfigDto _startUpConfigDto;
        private IDisposable _pageLoadTimer;
        /// <summary>
        /// Set once any navigation other than the callback is seen, so the timer stays quiet.
        /// </summary>
        private bool _pageResponded;
        /// <summary>
        /// True from the moment the callback is taken until Fail or LoadPage runs. It stops a
        /// second callback from starting another sign-in and silences the time-out.
        /// </summary>
        private bool _completing;

        public WarpDriveAuthenticationPresenter(IAuthenticateRouter router, ISessionManager sessionManager, IStateManager stateManager,
            ISettingsInteractor settings, ISignInGateway signInGateway, ICobrandingInteractor cobranding, IDevice device, ITimerService timerService)
        {
            _router = router;
            _sessionManager = sessionManager;
            _stateManager = stateManager;
            _settings = settings;
            _signInGateway = signInGateway;
            _cobranding = cobranding;
            _device = device;
            _timerService = timerService;
        }

        private Registration Registration => _sessionManager.CurrentSession.RegistrationCode;

        /// <summary>
        /// An AuthProcessConfig start config marks the sign-in helper process. It decides where the
        /// credentials go and where a registration change leads.
        /// </summary>
        private bool IsAuthProcess => _startUpConfigDto is AuthProcessConfig;

        public void Initialise(WarpDriveAuthenticationMethod method, StartUpConfigDto startUpConfigDto)
        {
            _startUpConfigDto = startUpConfigDto;
        }

        public override Task BeginUseCase()
        {
            var assets = _cobranding.GetCachedAssets() ?? Registration.Assets ?? new PlatformWsAssetsDto();
            Output.SetCobrandingAssets(assets, new Uri(_device.AssetsDirectory.TrimEnd('/', '\\') + "/").AbsoluteUri);
            // The remember-me box shows whether the registration allows it, together with the
            // user's saved choice.
            Output.SetRememberMeOnUi(_signInGateway.IsRememberMeAllowed(Registration), _settings.IsRememberMe);
            LocalizedStrings.LocalizationManager.PropertyChanged += OnLanguageChanged;
            LoadPage();
            return Task.CompletedTask;
        }

        public void NavigateToPageLoadedTimeOutErrorPage()
        {
            // This only reports the time-out. The timer has already fired, and the flags stay as
            // they are until Retry reloads the page.
            Output.AuthFailed(LocalizedStrings.SIGN_IN_PAGE_TIMED_OUT);
        }

        public void Retry()
        {
            LoadPage();
        }

        public void SelectRegistrationCode()
        {
            // The timer is stopped first so a time-out cannot show an error after the page is
            // left.
            StopTimer();
            if (IsAuthProcess)
            {
                // Not awaited; a fault is only logged, through the continuation.
                Output.DelegateTransitionToRegistrationPage(_settings.Locale, _settings.IsRememberMe, _settings.IsSaveRegistrationList, _settings.ProxySettings)
                    .ContinueWith(t => Log.Error("The registration page could not be handed to the main process", t.Exception), TaskContinuationOptions.OnlyOnFaulted);
                return;
            }

            _router.NavigateToRegisterUseCase();
        }

        public bool ShouldStopNavigating(Uri uri)
        {
            // The callback's query holds the credentials, so the browser is told not to load it.
            if (SignInCallback.Matches(uri))
            {
                return true;
            }

            // Any other navigation means the sign-in page answers.
            lock (_lock)
            {
                _pageResponded = true;
            }

            StopTimer();
            Output.UncloakPage();
            return false;
        }

        public void WebPageNavigating(Uri uri)
        {
            lock (_lock)
            {
                // Non-callback navigations are ignored, and so are repeats of the callback while a
                // sign-in is already running.
                if (!SignInCallback.Matches(uri) || _completing)
                {
                    return;
                }

                _completing = true;
            }

            // Started without awaiting; CompleteAsync reports its own failures through Fail.
            _ = CompleteAsync(uri);
        }

        public string CreateLegalBannerHtmlString(string content, bool isCoBranded, string legalTextViewer)
        {
            // Co-branded pages align the legal text to the bottom and others to the top. Invariant
            // culture keeps the formatting independent of the user's locale.
            return string.Format(CultureInfo.InvariantCulture,
                "<html><head><meta charset='UTF-8'><link href='{0}legalTextStyles.css' rel='stylesheet' type='text/css'></head>" +
                "<body><div class='Main'><div class='{1}'><div class='LegalText'>{2}</div></div></div></body></html>",
                legalTextViewer, isCoBranded ? "BottomAlign" : "TopAlign", content);
        }

        public Task SetRememberMeFromUiAsync(bool userEnabled)
        {
            _settings.SaveRememberMe(userEnabled);
            return Task.CompletedTask;
        }

        public void setErrorCode(string errorCode)
        {
            StopTimer();
            Log.Warning($"The sign-in page failed to load: {errorCode}");
            Output.AuthFailed(string.Format(CultureInfo.CurrentCulture, LocalizedStrings.SIGN_IN_PAGE_LOAD_FAILED, errorCode));
        }

        public void ReceiveJsMessage(string message)
        {
            try
            {
                var json = JObject.Parse(message);
                var url = (string)json["value"];
                // Only a NAVIGATE action with an absolute http or https URL opens the device
                // browser; any other message does nothing.
                if ((string)json["action"] == JavascriptInjector.JSCallbackAction.NAVIGATE.ToString()
                    && Uri.TryCreate(url, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeHttp))
                {
                    _device.LaunchUrl(uri.AbsoluteUri);
                }
            }
            catch (Exception e)
            {
                // Unparsable JSON, or a value that cannot be cast to a string, lands here and is
                // only logged.
                Log.Warning($"Ignored a page message that is not understood: {e.Message}");
            }
        }

        public override void Dispose()
        {
            StopTimer();
            LocalizedStrings.LocalizationManager.PropertyChanged -= OnLanguageChanged;
            base.Dispose();
        }

        private void LoadPage()
        {
            lock (_lock)
            {
                // A new load starts clean: neither answered nor completing.
                _pageResponded = false;
                _completing = false;
            }

            Output.SetProxy(_settings.ProxySettings);
            Output.LoadUrl(_signInGateway.GetLoginUrl(Registration));
            // The previous timer is disposed before a new one starts, so only the latest load can
            // time out.
            StopTimer();
            _pageLoadTimer = _timerService.RunOnce(PageLoadTimeout, OnPageLoadTimeout);
        }

        private void OnPageLoadTimeout()
        {
            lock (_lock)
            {
                // The timer thread reads the flags under the lock. An answered, completing or
                // closed page shows no error.
                if (_pageResponded || _completing || IsDisposed)
                {
                    return;
                }
            }

            Log.Warning("The sign-in page did not answer in time");
            Output.ShowTimeOutError();
        }

        private void StopTimer()
        {
            _pageLoadTimer?.Dispose();
            _pageLoadTimer = null;
        }

        private async Task CompleteAsync(Uri callback)
        {
            StopTimer();
            // A missing name or password leaves its variable null. An error parameter fails the
            // sign-in even when both are present.
            var query = SignInCallback.ReadQuery(callback);
            query.TryGetValue(SignInCallback.UserNameParameter, out var userName);
            query.TryGetValue(SignInCallback.PasswordParameter, out var plainPassword);
            if (query.TryGetValue(SignInCallback.ErrorParameter, out var pageError) || string.IsNullOrEmpty(userName) || plainPassword == null)
            {
                // pageError is null when the page sent no error parameter, which gives empty
                // parentheses in the log.
                Fail(LocalizedStrings.SIGN_IN_FAILED, $"the page ended without credentials ({pageError})");
                return;
            }

            // The password is copied into a read-only SecureString before the gateway call; the
            // plain query string still holds it.
            var password = new SecureString();
            foreach (var c in plainPassword)
            {
                password.AppendChar(c);
            }

            password.MakeReadOnly();
            SignInResult result;
            try
            {
                result = await _signInGateway.SignInAsync(Registration, userName, password);
            }
            catch (Exception e)
            {
                Fail(LocalizedStrings.SIGN_IN_SERVICE_UNAVAILABLE, e.ToString());
                return;
            }

            if (result == null)
            {
                Fail(LocalizedStrings.SIGN_IN_REFUSED, $"the credentials of {userName} were refused");
                return;
            }

            // Without remember-me, the browser cookies from this sign-in are deleted.
            if (!_settings.IsRememberMe)
            {
                Output.DeleteCookies();
            }

            if (!IsAuthProcess)
            {
                SignInCompletion.Complete(_sessionManager, _stateManager, _router, result.UserName, password, result.AuthCode);
                return;
            }

            try
            {
                // The helper process hands over the name, password, chosen certificate and auth
                // code, with the domain left null.
                await Output.DelegateAuthenticationFromAuthProcess(result.UserName, password, Output.RetrieveSmartCardCert(), result.AuthCode, null,
                    _settings.Locale, _settings.IsRememberMe, _settings.IsSaveRegistrationList, _settings.ProxySettings);
            }
            catch (Exception e)
            {
                // A failed hand-over resets completion through Fail, so the callback can be taken
                // again.
                Fail(LocalizedStrings.SIGN_IN_FAILED, "the credentials could not be handed to the main process: " + e);
            }
        }

        private void Fail(string message, string reason)
        {
            Log.Warning("Sign-in failed: " + reason);
            Metric.Emit(Operation.Login, MetricResult.Failure);
            lock (_lock)
            {
                // Clearing _completing lets a later callback start a new sign-in without reloading
                // the page.
                _completing = false;
            }

            Output.AuthFailed(message);
        }

        private void OnLanguageChanged(object sender, PropertyChangedEventArgs e)
        {
            Output.LanguageChanged(sender, e);
        }
    }
}
