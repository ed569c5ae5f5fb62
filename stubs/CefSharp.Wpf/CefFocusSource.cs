// Stand-in for CefSharp's CefFocusSource: a value the handler interfaces pass; the stand-in never passes one.
namespace CefSharp
{
    public enum CefFocusSource
    {
    }
}
