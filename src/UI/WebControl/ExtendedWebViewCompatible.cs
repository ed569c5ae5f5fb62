using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Toolkit.Win32.UI.Controls.Interop.WinRT;

namespace WorkSpacesClient.Windows.UI.WebControl
{
    /// <summary>
    /// The sign-in web view used where the Chromium browser is not. It hosts the system web browser
    /// control (the toolkit's compatible fallback) and raises each navigation as Navigating and
    /// NavigationStarting (either handler may cancel it) and each finished load as
    /// NavigationCompleted. Page scripts reach the callback of SetupJsObject through
    /// JsNativeCallFunction.
    /// </summary>
    public class ExtendedWebViewCompatible : ContentControl, IDisposable
    {
        private readonly WebBrowser _browser = new WebBrowser();

        public ExtendedWebViewCompatible()
        {
            Content = _browser;
            _browser.Navigating += OnBrowserNavigating;
            _browser.LoadCompleted += OnBrowserLoadCompleted;
        }

        public event EventHandler<FixNavigationStartingEventArgs> Navigating;

        public event EventHandler<WebViewControlNavigationStartingEventArgs> NavigationStarting;

        public event EventHandler<WebViewControlNavigationCompletedEventArgs> NavigationCompleted;

        public string JsNativeCallFunction => "window.external.notify";

        public void Navigate(Uri uri)
        {
            _browser.Navigate(uri);
        }

        public void NavigateToString(string html)
        {
            _browser.NavigateToString(html);
        }

        /// <summary>
        /// The script's value as text (null when it has none); throws when no page is loaded.
        /// </summary>
        public string EvaluateJavaScript(string javascript)
        {
            return _browser.InvokeScript("eval", javascript)?.ToString();
        }

        public void SetupJsObject(Action<string> callback)
        {
            _browser.ObjectForScripting = new ScriptBridge(callback);
        }

        /// <summary>
        /// The cookies that the address's pages can read (not the HttpOnly ones).
        /// </summary>
        public IEnumerable<Cookie> GetCookies(Uri url)
        {
            var cookies = new List<Cookie>();
            var size = 0;
            if (!InternetGetCookie(url.AbsoluteUri, null, null, ref size))
            {
                return cookies;
            }

            var data = new StringBuilder(size);
            if (!InternetGetCookie(url.AbsoluteUri, null, data, ref size))
            {
                return cookies;
            }

            foreach (var pair in data.ToString().Split(new[] { "; " }, StringSplitOptions.RemoveEmptyEntries))
            {
                var separator = pair.IndexOf('=');
                try
                {
                    cookies.Add(separator < 0 ? new Cookie(pair, string.Empty, "/", url.Host) : new Cookie(pair.Substring(0, separator), pair.Substring(separator + 1), "/", url.Host));
                }
                catch (CookieException)
                {
                    // A value that System.Net.Cookie refuses is left out.
                }
            }

            return cookies;
        }

        public void DeleteCookies(Uri url)
        {
            foreach (var cookie in GetCookies(url))
            {
                InternetSetCookie(url.AbsoluteUri, null, $"{cookie.Name}=; expires=Thu, 01-Jan-1970 00:00:01 GMT; path=/");
            }
        }

        public void Dispose()
        {
            _browser.Navigating -= OnBrowserNavigating;
            _browser.LoadCompleted -= OnBrowserLoadCompleted;
            _browser.Dispose();
        }

        private void OnBrowserNavigating(object sender, NavigatingCancelEventArgs e)
        {
            var navigating = new FixNavigationStartingEventArgs(e.Uri);
            Navigating?.Invoke(this, navigating);
            var starting = new WebViewControlNavigationStartingEventArgs(e.Uri);
            NavigationStarting?.Invoke(this, starting);
            e.Cancel = navigating.Cancel || starting.Cancel;
        }

        private void OnBrowserLoadCompleted(object sender, NavigationEventArgs e)
        {
            NavigationCompleted?.Invoke(this, new WebViewControlNavigationCompletedEventArgs(e.Uri));
        }

        [DllImport("wininet.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool InternetGetCookie(string url, string cookieName, StringBuilder cookieData, ref int size);

        [DllImport("wininet.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool InternetSetCookie(string url, string cookieName, string cookieData);

        /// <summary>
        /// The page's window.external: notify(message) passes the message to the callback.
        /// </summary>
        [ComVisible(true)]
        public class ScriptBridge
        {
            private readonly Action<string> _callback;

            public ScriptBridge(Action<string> callback)
            {
                _callback = callback;
            }

            public void notify(string message)
            {
                _callback?.Invoke(message);
            }
        }
    }
}
