// Stand-in for CefSharp's LoadingStateChangedEventArgs: a browser whose loading state changed.
using System;

namespace CefSharp
{
    public class LoadingStateChangedEventArgs : EventArgs
    {
        public LoadingStateChangedEventArgs(IBrowser browser)
        {
            Browser = browser;
        }

        public IBrowser Browser { get; }
    }
}
