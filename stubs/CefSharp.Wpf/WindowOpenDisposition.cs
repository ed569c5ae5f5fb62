// Stand-in for CefSharp's WindowOpenDisposition: a value the handler interfaces pass; the stand-in never passes one.
namespace CefSharp
{
    public enum WindowOpenDisposition
    {
    }
}
