/*
 * View model that acts as the presenter's output for the DCA login page. The presenter drives it
 * through calls such as LoadUrl, AuthFailed and UncloakPage. It forwards page work to the view it
 * receives through SetView, and both SetView and LoadUrl call BeginPage. Bindable state is exposed
 * through MvvmLight Set, which raises change notifications for the XAML bindings. Several output
 * members do nothing in this flow: SetProxy, the two Delegate methods, and RetrieveSmartCardCert,
 * which returns null.
 */
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.Services.TimerService;
using WorkSpacesClient.Common.UseCases;
using WorkSpacesClient.Common.UseCases.Authenticate.WarpDriveAuthentication;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.Infrastructure.Diagnostics;
using WorkSpacesClient.Windows.UI;
using WorkSpacesClient.Windows.UI.WebControl;

namespace WorkSpacesClient.Windows.UseCases.Authenticate.WarpDriveAuthentication.DCAWarpDriveAuthentication
{
    public partial class DCAWarpDriveAuthenticationViewModel : WindowsViewModelBase<IWarpDriveAuthenticationPresenterInput>,
        IWarpDriveAuthenticationPresenterOutput
    {
        public void ShowTimeOutError()
        {
            // Invoke blocks the caller until the presenter has navigated on the application's UI
            // thread. This lets the method be called from timer or background threads.
            Application.Current.Dispatcher.Invoke(() =>
            {
                Presenter?.NavigateToPageLoadedTimeOutErrorPage();
            });
        }

        public DCAWarpDriveAuthenticationViewModel()
        {
            // The page starts visible with the loading indicator on and no error page showing.
            _loadingWarpDrive = true;
            _warpDriveVisible = true;
            _showErrorPage = false;

            RetryCommand = new RelayCommand(Retry);
            SelectRegistrationCodeCommand = new RelayCommand(SelectRegistrationCode);
            SetLocalizedStrings();
        }

        private void SelectRegistrationCode()
        {
            Presenter.SelectRegistrationCode();
        }

        private void Retry()
        {
            Presenter?.Retry();
        }

        public void SetView(IWarpDriveAuthenticationView view)
        {
            _view = view;
            BeginPage();
        }

        public void WebPageNavigating(Uri uri, FixNavigationStartingEventArgs e)
        {
            // Navigation is cancelled only when a presenter exists and asks to stop. The presenter
            // is told about the navigation even when it is cancelled.
            e.Cancel = (Presenter != null) && Presenter.ShouldStopNavigating(uri);
            Presenter?.WebPageNavigating(uri);
        }

        public void LoadUrl(string loginUrl)
        {
            // Throws UriFormatException for malformed or relative strings. The stored URI also
            // scopes the Cookies and DeleteCookies calls.
            _loginUri = new Uri(loginUrl);
            BeginPage();
        }

        public void AuthFailed(string errorMessage)
        {
            // Replaces the loading indicator with the error page and shows the presenter's
            // message.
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
            // Hides the loading indicator and shows the page.
            WarpDriveVisible = true;
            LoadingWarpDrive = false;
        }
        public void EvaluateJavaScript(string js)
        {
            // Empty scripts are skipped, and the evaluation result is discarded.
            if (!string.IsNullOrEmpty(js))
            {
                _view?.EvaluateJavaScript(js);
            }
        }

        public async Task<string> EvaluateJavaScriptAsync(string js)
        {
            // Task.Run keeps the caller's thread free while the view's dispatcher Invoke blocks a
            // pool thread until the script runs. Because of ConfigureAwait(false), the
            // continuation may resume off the UI thread. The result is null when no view is
            // attached.
            return await Task.Run(() =>
            {
                return _view?.EvaluateJavaScript(js);
            }).ConfigureAwait(false);
        }

        public async Task<string> RetrievePageContentAsync()
        {
            // Uses the same pool-thread pattern as EvaluateJavaScriptAsync to run the page-content
            // script through the view.
            return await Task.Run(() =>
            {
                return _view?.GetBrowserHtml();
            }).ConfigureAwait(false);
        }

        public void SetCobrandingAssets(PlatformWsAssetsDto platformWsAssets, string legalTextViewer)
        {
            // The logo path is bound directly, while the banner HTML is built and loaded by the
            // view.
            TopLogoPath = platformWsAssets.WorkSpaceBrandedUrlFullPath;
            _view?.SetLegalText(platformWsAssets.BannerDescription, platformWsAssets.IsCoBranded, legalTextViewer);
        }

        public void LanguageChanged(object sender, EventArgs args)
        {
            SetLocalizedStrings();
        }

        /// <summary>
        /// Returns only the cookies for the login URI, or null when no view is attached.
        /// </summary>
        public IEnumerable<Cookie> Cookies => _view?.GetCookies(_loginUri);

        public void DeleteCookies()
        {
            _view?.DeleteCookie(_loginUri);
        }

        public X509Certificate2 RetrieveSmartCardCert()
        {
            // This flow has no smart-card certificate, so the method always returns null.
            return null;
        }

        public void SetProxy(ProxySettings proxySettings)
        {
        }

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
            // Disposes the view once and clears the field, so calls that use _view?. afterwards do
            // nothing.
            if (_view != null)
            {
                _view.Dispose();
                _view = null;
            }
            base.OnDispose();
        }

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

        public async Task SetRememberMeFromUiAsync(bool userEnabled)
        {
            // Hands the checkbox value to the presenter. Because of ConfigureAwait(false),
            // anything after the await does not return to the UI thread.
            await Presenter.SetRememberMeFromUiAsync(userEnabled).ConfigureAwait(false);
        }

        private void SetLocalizedStrings()
        {
            // Called from the constructor and from LanguageChanged, so these texts follow the
            // current localization.
            RememberMeText = LocalizedStrings.KEEP_ME_LOGGED_IN;
            ChangeRegistrationCodeText = LocalizedStrings.CHANGE_REGISTRATION_CODE;
        }

        /// <summary>
        /// Does nothing and completes at once. The same holds for
        /// DelegateTransitionToRegistrationPage.
        /// </summary>
        public Task DelegateAuthenticationFromAuthProcess(
            string userName,
            SecureString password,
            X509Certificate2 cert,
            string authCode,
            string domain,
            string locale,
            bool isRememberMe,
            bool isSaveRegistrationList,
            ProxySettings proxySettings
            )
        {
            return Task.CompletedTask;
        }

        public Task DelegateTransitionToRegistrationPage(
            string locale,
            bool isRememberMe,
            bool isSaveRegistrationList,
            ProxySettings proxySettings
            )
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Passes through the name of the view's native-call JavaScript function.
        /// </summary>
        public string JSNativeCallFunction => _view.JsNativeCallFunction;
        public ICommand RetryCommand { get; }
        public ICommand SelectRegistrationCodeCommand { get; }

        private IWarpDriveAuthenticationView _view;
        private Uri _loginUri;
        private bool _warpDriveVisible;
        private bool _showErrorPage;
        private bool _loadingWarpDrive;
        private string _errorMessage;
        private string _legalBannerDescription;
        private string _topLogoPath;
        private string _changeRegistrationCodeText;
        private string _rememberMeText;
    }
}
