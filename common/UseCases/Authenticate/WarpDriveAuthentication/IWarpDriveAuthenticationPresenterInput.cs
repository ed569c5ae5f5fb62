using System;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.Authenticate.WarpDriveAuthentication
{
    /// <summary>
    /// What the web sign-in pages (Chromium and WebView) report and ask.
    /// </summary>
    public interface IWarpDriveAuthenticationPresenterInput : IPresenterInputBase
    {
        /// <summary>
        /// The page-load time-out the output reported with ShowTimeOutError, back on the UI thread.
        /// </summary>
        void NavigateToPageLoadedTimeOutErrorPage();

        void SelectRegistrationCode();

        void Retry();

        /// <summary>
        /// True for the navigation that ends the sign-in: the browser must not load it.
        /// </summary>
        bool ShouldStopNavigating(Uri uri);

        void WebPageNavigating(Uri uri);

        /// <summary>
        /// The legal banner page; its stylesheet is legalTextViewer + "legalTextStyles.css".
        /// </summary>
        string CreateLegalBannerHtmlString(string content, bool isCoBranded, string legalTextViewer);

        Task SetRememberMeFromUiAsync(bool userEnabled);

        /// <summary>
        /// The page failed to load, with the browser's error code.
        /// </summary>
        void setErrorCode(string errorCode);

        /// <summary>
        /// A message the page posted to the callback registered with the view's SetupJSObject
        /// (JavascriptInjector.BuildJsonMsg form); NAVIGATE opens a legal-banner link.
        /// </summary>
        void ReceiveJsMessage(string message);
    }
}
