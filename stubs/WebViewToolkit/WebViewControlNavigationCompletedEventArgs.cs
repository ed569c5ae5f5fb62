// Stand-in for the WebView toolkit's WebViewControlNavigationCompletedEventArgs: a navigation that
// ended. Public constructor, so a control can raise it.
using System;

namespace Microsoft.Toolkit.Win32.UI.Controls.Interop.WinRT
{
    public sealed class WebViewControlNavigationCompletedEventArgs : EventArgs
    {
        public WebViewControlNavigationCompletedEventArgs(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; }
    }
}
