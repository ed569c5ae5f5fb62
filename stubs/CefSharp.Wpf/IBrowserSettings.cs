// Stand-in for CefSharp's IBrowserSettings: the settings of one browser.
namespace CefSharp
{
    public interface IBrowserSettings
    {
        CefState Javascript { get; set; }
    }
}
