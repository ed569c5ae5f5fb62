// Stand-in for the WebView toolkit's WebViewControlNavigationStartingEventArgs: a navigation about
// to start, which the handler may cancel. Public constructor, so a control can raise it.
using System;

namespace Microsoft.Toolkit.Win32.UI.Controls.Interop.WinRT
{
    public sealed class WebViewControlNavigationStartingEventArgs : EventArgs
    {
        public WebViewControlNavigationStartingEventArgs(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; }

        public bool Cancel { get; set; }
    }
}
