using System;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;

namespace WorkSpacesClient.Common.UseCases.Authenticate.SSOAuthentication
{
    public interface ISSOAuthenticationPresenterOutput : IPresenterOutputBase
    {
        /// <summary>
        /// Called from a timer thread.
        /// </summary>
        void ShowTimeOutError();

        /// <summary>
        /// The system-browser sign-in address; its state value names the channel the result comes
        /// back on. Called on the UI thread.
        /// </summary>
        void SetSignInUrl(string ssoInitiateUrl);

        void AuthFailed(string errorMessage);

        void UncloakPage();

        void SetCobrandingAssets(PlatformWsAssetsDto platformWsAssets, string legalTextViewer);

        void LanguageChanged(object sender, EventArgs args);

        /// <summary>
        /// Closes the channel the result comes back on.
        /// </summary>
        void CleanAuthResources();

        void BringToFront();
    }
}
