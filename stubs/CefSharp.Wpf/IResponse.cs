// Stand-in for CefSharp's IResponse: the response to a resource request.
namespace CefSharp
{
    public interface IResponse
    {
        int StatusCode { get; }

        string StatusText { get; }
    }
}
