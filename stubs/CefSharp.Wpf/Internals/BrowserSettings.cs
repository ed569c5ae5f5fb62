// Stand-in for CefSharp's BrowserSettings: the settings a browser control is created with.
namespace CefSharp.Internals
{
    internal class BrowserSettings : IBrowserSettings
    {
        public CefState Javascript { get; set; }
    }
}
