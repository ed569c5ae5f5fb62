// Stand-in for CefSharp's request: the navigation a browser control is about to make.
namespace CefSharp.Internals
{
    internal class Request : IRequest
    {
        public Request(string url)
        {
            Url = url;
        }

        public string Url { get; }
    }
}
