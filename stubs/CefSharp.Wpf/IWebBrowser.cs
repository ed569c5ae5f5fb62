// Stand-in for CefSharp's IWebBrowser: a browser control, as its handlers and extension methods see it.
namespace CefSharp
{
    public interface IWebBrowser
    {
        void Load(string url);

        IBrowser GetBrowser();
    }
}
