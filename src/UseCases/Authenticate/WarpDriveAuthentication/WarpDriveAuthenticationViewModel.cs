/*
 * Serves as the presenter's output for the sign-in view. It passes browser and UI events to the
 * presenter, exposes bound properties for the loading, error and visibility states, and forwards
 * presenter requests to the view through its interface. Two delegate methods end the auth process.
 * Each reads the window position and state from the view, builds an AppConfig and sends it to the
 * main process through AuthDelegatorClient, then disconnects and shuts down the dispatcher.
 * SetView and LoadUrl both call BeginPage. The address stored by LoadUrl is also the one used for
 * cookie reads and deletes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using System.Windows;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Common.UseCases.Authenticate.WarpDriveAuthentication;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Windows.ipc;
using WorkSpacesClient.Windows.ipc.model;
using WorkSpacesClient.Windows.Infrastructure;
using Application = System.Windows.Application;
using WorkSpacesClient.Windows.Utils;
using WorkSpacesClient.Windows.UI;
using System.Windows.Input;

namespace WorkSpacesClient.Windows.UseCases.Authenticate.WarpDriveAuthentication
{
    using WorkSpacesClient.Common.UseCases.Infrastructure;
    using System.Security.Cryptography.X509Certificates;
    using System.Net;

    /// <summary>
    /// Presents state for the WarpDrive authentication view
    /// </summary>
    public partial class WarpDriveAuthenticationViewModel : WindowsViewModelBase<IWarpDriveAuthenticationPresenterInput>, IWarpDriveAuthenticationPresenterOutput
    {
        #region Constructors

        /// <summary>
        /// The presenter call goes through the application dispatcher because callers may not be on
        /// the UI thread.
        /// </summary>
        public void ShowTimeOutError()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                Presenter?.NavigateToPageLoadedTimeOutErrorPage();
            });
        }

        /// <summary>
        /// The view starts with the wait indicator showing, the page visible and the error page
        /// hidden.
        /// </summary>
        public WarpDriveAuthenticationViewModel(AuthDelegatorClient authDelegatorClient)
        {
            // initialize with these default values (wait indicator shows while basic html is being rendered)
            _loadingWarpDrive = true;
            _warpDriveVisible = true;
            _showErrorPage = false;

            // These commands are exposed for XAML binding; SelectRegistrationCode calls Presenter
            // without a null check, so a presenter must be set.
            RetryCommand = new RelayCommand(Retry);
            SelectRegistrationCodeCommand = new RelayCommand(SelectRegistrationCode);

            SetLocalizedStrings();

            _authDelegatorClient = authDelegatorClient;
        }

        public async Task DelegateAuthenticationFromAuthProcess(
            string userName,
            SecureString password,
            X509Certificate2 certificate,
            string authCode,
            string domain,
            string locale,
            bool isRememberMe,
            bool isSaveRegistrationList,
            ProxySettings proxySettings)
        {
            // Receive public key from main process
            var publicKey = await _authDelegatorClient.ReceiveEncryptionKeyAsync().ConfigureAwait(true);
            // The public key must arrive before the credential is built, because it is used to
            // encrypt the credential.
            Common.Infrastructure.Diagnostics.Log.Info("Received public key from main process");

            // Send SecureCredentials to main process with(encrypted secure password, certificate value and smartcard PIN authcode)
            var securedCredential = SecuredCredential.CreateFromPlainTextCredentials(userName, domain, password, certificate?.Thumbprint, authCode, publicKey);
            
            // The position and state let the main process place its window where the auth window
            // was and restore its focus state.
            var location = _view.GetWindowPosition();
            var windowState = _view.GetWindowState();

            var config = new ipc.model.AppConfig
            {
                Left = location.X,
                Top = location.Y,
                IsRememberMe = isRememberMe,
                IsSaveRegistrationList =  isSaveRegistrationList,
                State = windowState.TranslateWindowZLayerStateToModel(),
                Locale = locale,
                ProxyConfig = proxySettings.ToProxyConfig()
            };

            //send credential and appconfig
            await _authDelegatorClient.SendCredentialsAsync(securedCredential, config);
            // The send is awaited before disconnecting, so the main process has the credentials
            // before this process stops.
            Common.Infrastructure.Diagnostics.Log.Info($"Credentials sent to main process, shutting down auth process");

            _authDelegatorClient.Disconnect();
            // InvokeShutdown ends the dispatcher, and with it this process's UI loop.
            Application.Current.Dispatcher.InvokeShutdown();
        }

        /// <summary>
        /// This follows the same steps as credential delegation but sends no credentials.
        /// IsChangeRegCode tells the main process to show its registration page.
        /// </summary>
        public async Task DelegateTransitionToRegistrationPage(string locale, bool isRememberMe, bool isSaveRegistrationList, ProxySettings proxySettings)
        {
            // Sent application information to main process
            var location = _view.GetWindowPosition();
            var windowState = _view.GetWindowState();

            // Send flag to main process for indicating that new registration code is required
            var config = new ipc.model.AppConfig
            {
                Left = location.X,
                Top = location.Y,
                IsRememberMe = isRememberMe,
                IsSaveRegistrationList = isSaveRegistrationList,
                IsChangeRegCode = true,
                State = windowState.TranslateWindowZLayerStateToModel(),
                Locale = locale,
                ProxyConfig = proxySettings.ToProxyConfig()
            };
            await _authDelegatorClient.SendAppConfigAsync(config);
            Common.Infrastructure.Diagnostics.Log.Info($"Redirecting to RegistrationPage in main process, shutting down auth process");

            _authDelegatorClient.Disconnect();
            Application.Current.Dispatcher.InvokeShutdown();
        }

        private void SelectRegistrationCode()
        {
            Presenter.SelectRegistrationCode();
        }

        private void Retry()
        {
            Presenter?.Retry();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Both this and LoadUrl call BeginPage, so the page is started again whenever the view or
        /// the login address changes.
        /// </summary>
        public void SetView(WarpDriveAuthenticationView.IWarpDriveAuthenticationView view)
        {
            _view = view;

            BeginPage();
        }

        public bool ShoudWebPageNavigating(Uri uri)
        {
            // Without a presenter this returns false, and the view lets the navigation continue.
            return Presenter != null && Presenter.ShouldStopNavigating(uri);
        }

        public void WebPageNavigating(Uri uri)
        {
            Presenter?.WebPageNavigating(uri);
        }

        public void LoadUrl(string loginUrl)
        {
            // Uri's constructor throws on a malformed or relative string. The stored URI is what
            // Cookies and DeleteCookies pass to the view.
            _loginUri = new Uri(loginUrl);
            BeginPage();
        }

        public void SetProxy(ProxySettings proxySettings)
        {
            _view.SetBrowserProxy(proxySettings);
        }

        public void AuthFailed(string errorMessage)
        {
            // The error page replaces the wait indicator; WarpDriveVisible is left as it was.
            ShowErrorPage = true;
            LoadingWarpDrive = false;
            ErrorMessage = errorMessage;
        }

        public void SetRememberMeOnUi(bool adminEnabled, bool userEnabled)
        {
            _view?.SetRememberMeOnUi(adminEnabled, userEnabled);
        }

        public void UncloakPage()
        {
            WarpDriveVisible = true;
            LoadingWarpDrive = false;
        }

        /// <summary>
        /// Evaluates the specified JavaScript string.
        /// </summary>
        /// <param name="js">The JavaScript.</param>
        public void EvaluateJavaScript(string js)
        {
            // Empty scripts are skipped here; the view also rejects whitespace-only scripts.
            if (!string.IsNullOrEmpty(js))
            {
                _view?.EvaluateJavaScript(js);
            }
        }

        public async Task<string> EvaluateJavaScriptAsync(string js)
        {
            // There is no null-conditional here, so a view must already be set.
            return await _view.EvaluateJavaScriptAsync(js).ConfigureAwait(false);
        }

        public async Task<String> RetrievePageContentAsync()
        {
            return await _view?.GetBrowserHtml();
        }

        public void SetCobrandingAssets(PlatformWsAssetsDto platformWsAssets, string legalTextViewer)
        {
            // The logo path goes to a bound property, while the banner text and co-branding flag
            // go to the view's legal-text browser.
            TopLogoPath = platformWsAssets.WorkSpaceBrandedUrlFullPath;
            _view?.SetLegalText(platformWsAssets.BannerDescription, platformWsAssets.IsCoBranded, legalTextViewer);
        }

        public void LanguageChanged(object sender, EventArgs args)
        {
            // Reloading the strings after a language change lets bound labels update through the
            // property setters.
            SetLocalizedStrings();
        }

        public IEnumerable<Cookie> Cookies
        {
            get
            {
                // This returns null when no view is set. Before LoadUrl runs, the URI passed is
                // null.
                return _view?.GetCookies(_loginUri);
            }
        }

        public void DeleteCookies()
        {
            _view?.DeleteCookie(_loginUri);
        }

        #endregion

        #region Properties

        public bool WarpDriveVisible
        {
            get => _warpDriveVisible;
            set => Set(() => WarpDriveVisible, ref _warpDriveVisible, value);
        }

        public string LegalBannerDescription
        {
            get => _legalBannerDescription;
            set => Set(() => LegalBannerDescription, ref _legalBannerDescription, value);
        }

        public string TopLogoPath
        {
            get => _topLogoPath;
            set => Set(() => TopLogoPath, ref _topLogoPath, value);
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            set => Set(() => ErrorMessage, ref _errorMessage, value);
        }

        public bool ShowErrorPage
        {
            get => _showErrorPage;
            set => Set(() => ShowErrorPage, ref _showErrorPage, value);
        }

        public bool LoadingWarpDrive
        {
            get => _loadingWarpDrive;
            set => Set(() => LoadingWarpDrive, ref _loadingWarpDrive, value);
        }

        public override void OnDispose()
        {
            if (_view != null)
            {
                // Disposing through the interface reaches the view's explicit IDisposable
                // implementation, which disposes both browsers.
                _view.Dispose();
                _view = null;
            }
            base.OnDispose();
        }
        #endregion

        #region (private) Members
        private WarpDriveAuthenticationView.IWarpDriveAuthenticationView _view;
        private Uri _loginUri;
        private bool _warpDriveVisible;
        private bool _showErrorPage;
        private bool _loadingWarpDrive;
        private string _errorMessage;
        private string _legalBannerDescription;
        private string _topLogoPath;
        private AuthDelegatorClient _authDelegatorClient;
        private string _changeRegistrationCodeText;
        private string _rememberMeText;

        public string ChangeRegistrationCodeText
        {
            get => _changeRegistrationCodeText;
            set => Set(() => ChangeRegistrationCodeText, ref _changeRegistrationCodeText, value);
        }
        public string RememberMeText
        {
            get => _rememberMeText;
            set => Set(() => RememberMeText, ref _rememberMeText, value);
        }

        public string CreateLegalBannerHtmlString(string content, bool isCoBranded, string legalTextViewer)
        {
            return Presenter.CreateLegalBannerHtmlString(content, isCoBranded, legalTextViewer);
        }

        public async Task SetRememberMeFromUiAsync(bool userEnabled)
        {
            // Because of ConfigureAwait(false), the continuation does not return to the UI thread.
            await Presenter.SetRememberMeFromUiAsync(userEnabled).ConfigureAwait(false);
        }

        private void SetLocalizedStrings()
        {
            RememberMeText = LocalizedStrings.KEEP_ME_LOGGED_IN;
            ChangeRegistrationCodeText = LocalizedStrings.CHANGE_REGISTRATION_CODE;
        }

        #endregion

        public X509Certificate2 RetrieveSmartCardCert()
        {
            // This returns the certificate the view stored from the browser's certificate
            // callback, or null if none has been chosen.
            return _view.GetUserSelectedCertificate();
        }

        public string JSNativeCallFunction => _view.JsNativeCallFunction;

        public ICommand RetryCommand { get; }
        public ICommand SelectRegistrationCodeCommand { get; }

        /// <summary>
        /// The view calls this on its UI thread from the browser's error-code callback and passes
        /// the code straight to the presenter.
        /// </summary>
        public void setErrorCode(string errorCode)
        {
            Presenter.setErrorCode(errorCode);
        }
    }
}
