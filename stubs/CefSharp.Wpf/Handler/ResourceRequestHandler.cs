// Stand-in for CefSharp's ResourceRequestHandler: the base of handlers told about each resource a
// page requests. The stand-in fetches no resource, so it calls none of them.
namespace CefSharp.Handler
{
    public class ResourceRequestHandler : IResourceRequestHandler
    {
        /// <summary>
        /// The hook a subclass overrides; the base does nothing when a resource load completes.
        /// </summary>
        protected virtual void OnResourceLoadComplete(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response, UrlRequestStatus status, long receivedContentLength)
        {
        }
    }
}
