// Stand-in for CefSharp's IRequest: a request the browser is about to make.
namespace CefSharp
{
    public interface IRequest
    {
        string Url { get; }
    }
}
