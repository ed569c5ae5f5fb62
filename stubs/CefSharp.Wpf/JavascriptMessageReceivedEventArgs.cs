// Stand-in for CefSharp's JavascriptMessageReceivedEventArgs: a message page script posted.
using System;

namespace CefSharp
{
    public class JavascriptMessageReceivedEventArgs : EventArgs
    {
        private readonly object _message;

        public JavascriptMessageReceivedEventArgs(object message)
        {
            _message = message;
        }

        public T ConvertMessageTo<T>()
        {
            return (T)_message;
        }
    }
}
