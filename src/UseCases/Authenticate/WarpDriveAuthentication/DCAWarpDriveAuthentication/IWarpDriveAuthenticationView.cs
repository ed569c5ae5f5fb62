/*
 * Disposable view contract for a browser-based sign-in page: navigating, reading the page HTML,
 * running JavaScript, setting a string callback for script calls, per-URL cookie access, and
 * showing remember-me and legal banner text.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace WorkSpacesClient.Windows.UseCases.Authenticate.WarpDriveAuthentication.DCAWarpDriveAuthentication
{
    public interface IWarpDriveAuthenticationView : IDisposable
    {
        void SetBrowserUrl(Uri url);
        string GetBrowserHtml();
        string EvaluateJavaScript(string javascript);
        void SetRememberMeOnUi(bool adminEnabled, bool userEnabled);
        void SetLegalText(string legalBannerDescription, bool isCoBranded, string legalTextViewer);
        void SetupJSObject(Action<string> callback);
        string JsNativeCallFunction { get; }
        void DeleteCookie(Uri url);
        IEnumerable<Cookie> GetCookies(Uri url);
    }
}
