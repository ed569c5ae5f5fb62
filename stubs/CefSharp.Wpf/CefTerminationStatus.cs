// Stand-in for CefSharp's CefTerminationStatus: a value the handler interfaces pass; the stand-in never passes one.
namespace CefSharp
{
    public enum CefTerminationStatus
    {
    }
}
