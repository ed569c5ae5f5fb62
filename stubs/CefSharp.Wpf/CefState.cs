// Stand-in for CefSharp's CefState: whether a browser setting is on.
namespace CefSharp
{
    public enum CefState
    {
        Default,
        Enabled,
        Disabled
    }
}
