// Stand-in for CefSharp's CefErrorCode: the network error of a failed load. The stand-in fetches
// nothing, so a load fails only when the request handler cancels it.
namespace CefSharp
{
    public enum CefErrorCode
    {
        Aborted = -3
    }
}
