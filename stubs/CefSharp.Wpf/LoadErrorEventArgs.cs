// Stand-in for CefSharp's LoadErrorEventArgs: a load that failed, with its address and error.
using System;

namespace CefSharp
{
    public class LoadErrorEventArgs : EventArgs
    {
        public LoadErrorEventArgs(string failedUrl, CefErrorCode errorCode)
        {
            FailedUrl = failedUrl;
            ErrorCode = errorCode;
        }

        public string FailedUrl { get; }

        public CefErrorCode ErrorCode { get; }
    }
}
