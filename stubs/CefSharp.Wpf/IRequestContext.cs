// Stand-in for CefSharp's IRequestContext: the context whose preferences (such as the proxy) a browser's requests use.
namespace CefSharp
{
    public interface IRequestContext
    {
        bool SetPreference(string name, object value, out string error);
    }
}
