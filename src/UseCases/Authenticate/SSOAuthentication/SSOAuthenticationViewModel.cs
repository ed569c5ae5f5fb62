/*
 * View model for the single sign-on page. The presenter supplies the sign-in URL, branding and
 * errors, while commands from the view call back into the presenter or open the URL in the default
 * browser. Setting the URL also starts an SSOAuthenticationIpcHandler server keyed by the URL's
 * state query value, and CleanAuthResources stops it. Bindable properties go through the base
 * class Set helper, and localized texts are reloaded whenever the language changes.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Threading;
using System.Windows.Input;
using System.Windows.Threading;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.Authenticate.SSOAuthentication;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.UI;
using Application = System.Windows.Application;

namespace WorkSpacesClient.Windows.UseCases.Authenticate.SSOAuthentication
{
    public class SSOAuthenticationViewModel
        : WindowsViewModelBase<ISSOAuthenticationPresenterInput>,
          ISSOAuthenticationPresenterOutput
    {
        /// <summary>
        /// Set by the view through SetView. BringToFront needs it, and OnDispose disposes it.
        /// </summary>
        private SSOAuthenticationView.ISSOAuthenticationView _view;
        private bool _ssoVisible;
        private bool _showErrorPage;
        private string _errorMessage;
        private string _legalBannerDescription;
        private string _topLogoPath;
        private string _ssoInitiateUrl;
        /// <summary>
        /// Created each time SetSignInUrl runs and null until then, which is why CleanAuthResources
        /// checks for null.
        /// </summary>
        private SSOAuthenticationIpcHandler _ssoAuthHandler;
        private string _changeRegistrationCodeText;
        private string _signInButtonText;
        private string _signInDescriptionText;
        private string _signInWarningText;

        /// <summary>
        /// timeout page should only appear when load SSO page failed;
        /// </summary>
        public void ShowTimeOutError()
        {
            // Invoke runs the navigation on the UI thread and waits for it, so this method can be
            // called from another thread.
            Application.Current.Dispatcher.Invoke(
                () => { Presenter?.NavigateToPageLoadedTimeOutErrorPage(); });
        }

        public SSOAuthenticationViewModel()
        {
            _ssoVisible = false;
            _showErrorPage = false;
            RetryCommand = new RelayCommand(Retry);
            SelectRegistrationCodeCommand = new RelayCommand(SelectRegistrationCode);
            SignInCommand = new RelayCommand(OnSignInClicked);
            // The strings are filled here at construction and again from LanguageChanged.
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

        public void SetView(SSOAuthenticationView.ISSOAuthenticationView view)
        {
            _view = view;
        }

        public void SetSignInUrl(string ssoInitiateUrl)
        {
            _ssoInitiateUrl = ssoInitiateUrl;
            ShowErrorPage = false;
            // The error page is cleared before the handler starts, so a new URL resets a failure
            // previously shown by AuthFailed.
            StartAuthHandler();
        }

        public void OnSignInClicked()
        {
            OpenSignInWithDefaultBrowser();
        }

        /// <summary>
        /// async void, so nothing awaits this method and every failure has to be caught inside it.
        /// </summary>
        private async void StartAuthHandler()
        {
            // Try to start _ssoAuthHandler once _ssoInitiateUrl is ready
            try
            {
                Uri uri = new Uri(_ssoInitiateUrl);
                NameValueCollection queryParams = System.Web.HttpUtility.ParseQueryString(uri.Query);
                // The URL's state query value serves as the session id; if it is absent, Get
                // returns null and that null is passed on.
                string sessionId = queryParams.Get("state");
                _ssoAuthHandler = new SSOAuthenticationIpcHandler(
                    Presenter,
                    SynchronizationContext.Current);
                await _ssoAuthHandler.StartServer(sessionId);
            }
            catch
            {
                // Any failure, including a malformed URL rejected by the Uri constructor or a
                // failed StartServer, sends the user to the generic error page.
                Presenter.NavigateToGenericErrorUserCase();
            }
        }

        private void OpenSignInWithDefaultBrowser()
        {
            Log.Info($"Opening '{_ssoInitiateUrl}' with a Process.Start");
            // UseShellExecute lets the shell open the URL with its default handler rather than
            // treating it as an executable path.
            Process.Start(new ProcessStartInfo {FileName = _ssoInitiateUrl, UseShellExecute = true});
        }

        public void AuthFailed(string errorMessage)
        {
            ShowErrorPage = true;
            ErrorMessage = errorMessage;
        }

        public void UncloakPage()
        {
            SSOVisible = true;
        }

        public void SetCobrandingAssets(PlatformWsAssetsDto platformWsAssets, string legalTextViewer)
        {
            TopLogoPath = platformWsAssets.WorkSpaceBrandedUrlFullPath;
        }

        public void LanguageChanged(object sender, EventArgs args)
        {
            SetLocalizedStrings();
        }

        #region Properties

        public bool SSOVisible
        {
            get => _ssoVisible;
            set => Set(() => SSOVisible, ref _ssoVisible, value);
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

        public override void OnDispose()
        {
            if (_view != null)
            {
                // The view is disposed and then cleared, so a second OnDispose skips it.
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

        public string SignInButtonText
        {
            get => _signInButtonText;
            set => Set(() => SignInButtonText, ref _signInButtonText, value);
        }

        public string SignInDescriptionText
        {
            get => _signInDescriptionText;
            set => Set(() => SignInDescriptionText, ref _signInDescriptionText, value);
        }

        public string SignInWarningText
        {
            get => _signInWarningText;
            set => Set(() => SignInWarningText, ref _signInWarningText, value);
        }

        private void SetLocalizedStrings()
        {
            ChangeRegistrationCodeText = LocalizedStrings.CHANGE_REGISTRATION_CODE;
            SignInButtonText = LocalizedStrings.SSO_CONTINUE_SIGN_IN_BUTTON;
            SignInDescriptionText = LocalizedStrings.SSO_SIGN_IN_DESCRIPTION;
            SignInWarningText = LocalizedStrings.SSO_SIGN_IN_WARNING;
        }

        #endregion

        public void CleanAuthResources()
        {
            // Stops the IPC server started by StartAuthHandler and does nothing if no URL was ever
            // set.
            _ssoAuthHandler?.StopServer();
        }

        public void BringToFront()
        {
            // Delegates to the view, which must already have been set through SetView.
            _view.BringToFront();
        }
        public ICommand RetryCommand { get; }
        public ICommand SelectRegistrationCodeCommand { get; }
        public ICommand SignInCommand { get; }
    }
}
