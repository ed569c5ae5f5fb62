using System;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;

namespace WorkSpacesClient.Common.UseCases.Authenticate.WarpDriveAuthentication
{
    public interface IWarpDriveAuthenticationPresenterOutput : IPresenterOutputBase
    {
        /// <summary>
        /// Called from a timer thread; the view model answers with NavigateToPageLoadedTimeOutErrorPage.
        /// </summary>
        void ShowTimeOutError();

        void LoadUrl(string loginUrl);

        void SetProxy(ProxySettings proxySettings);

        void AuthFailed(string errorMessage);

        void SetRememberMeOnUi(bool adminEnabled, bool userEnabled);

        void UncloakPage();

        void SetCobrandingAssets(PlatformWsAssetsDto platformWsAssets, string legalTextViewer);

        void LanguageChanged(object sender, EventArgs args);

        void DeleteCookies();

        /// <summary>
        /// The certificate the user chose when the page asked for one, else null.
        /// </summary>
        X509Certificate2 RetrieveSmartCardCert();

        /// <summary>
        /// Sign-in helper process only: hands the credentials and settings to the main process,
        /// which then goes on signed in, and ends this process.
        /// </summary>
        Task DelegateAuthenticationFromAuthProcess(string userName, SecureString password, X509Certificate2 certificate, string authCode,
            string domain, string locale, bool isRememberMe, bool isSaveRegistrationList, ProxySettings proxySettings);

        /// <summary>
        /// Sign-in helper process only: the main process opens the registration page, and this
        /// process ends.
        /// </summary>
        Task DelegateTransitionToRegistrationPage(string locale, bool isRememberMe, bool isSaveRegistrationList, ProxySettings proxySettings);
    }
}
