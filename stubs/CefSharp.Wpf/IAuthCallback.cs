// Stand-in for CefSharp's IAuthCallback: a parameter or result type of the handler interfaces; no member is used.
namespace CefSharp
{
    public interface IAuthCallback
    {
    }
}
