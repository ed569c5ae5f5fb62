// Stand-in for CefSharp's IBrowserHost: the host side of a browser.
namespace CefSharp
{
    public interface IBrowserHost
    {
        IRequestContext RequestContext { get; }
    }
}
