// Stand-in for CefSharp's WebBrowserExtensions: shortcuts on a browser control.
using System;
using CefSharp.Internals;

namespace CefSharp
{
    public static class WebBrowserExtensions
    {
        public static IFrame GetMainFrame(this IWebBrowser browser)
        {
            return browser.GetBrowser()?.MainFrame;
        }

        /// <summary>
        /// Runs the script in the main frame without waiting for its result.
        /// </summary>
        public static void ExecuteScriptAsync(this IWebBrowser browser, string script)
        {
            browser.GetMainFrame().EvaluateScriptAsync(script);
        }

        /// <summary>
        /// Loads the markup as a data: address, percent-encoded unless base64 is asked for (so
        /// names in the markup, such as a style sheet's, stay readable in the address).
        /// </summary>
        public static void LoadHtml(this IWebBrowser browser, string html, bool base64Encode = false)
        {
            browser.Load(base64Encode
                ? "data:text/html;base64," + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(html))
                : "data:text/html," + Uri.EscapeDataString(html));
        }

        public static ICookieManager GetCookieManager(this IWebBrowser browser)
        {
            return CookieManager.Global;
        }
    }
}
