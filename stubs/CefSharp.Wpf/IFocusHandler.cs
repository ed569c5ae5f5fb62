// Stand-in for CefSharp's IFocusHandler: the handler a control tells about focus changes.
namespace CefSharp
{
    public interface IFocusHandler
    {
        void OnGotFocus(IWebBrowser chromiumWebBrowser, IBrowser browser);

        bool OnSetFocus(IWebBrowser chromiumWebBrowser, IBrowser browser, CefFocusSource source);

        void OnTakeFocus(IWebBrowser chromiumWebBrowser, IBrowser browser, bool next);
    }
}
