// Stand-in for CefSharp's UrlRequestStatus: a value the handler interfaces pass; the stand-in never passes one.
namespace CefSharp
{
    public enum UrlRequestStatus
    {
    }
}
