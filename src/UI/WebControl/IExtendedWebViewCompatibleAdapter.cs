/*
 * Contract for a disposable web view adapter: it runs JavaScript and returns text, takes script
 * calls through a string callback, reads and deletes cookies per URL, and raises
 * navigation-starting events.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace WorkSpacesClient.Windows.UI.WebControl
{
    public interface IExtendedWebViewCompatibleAdapter : IDisposable
    {
        string EvaluateJavaScript(string javascript);
        string JSNativeCallFunction { get; }
        void SetJsCallback(Action<string> callbackAction);
        IEnumerable<Cookie> GetCookies(Uri url);
        void DeleteCookies(Uri url);
        event EventHandler<FixNavigationStartingEventArgs> FixNavigationStarting;
    }
}
