// Stand-in for CefSharp's JavascriptResponse: the result of a script the page evaluated. No page
// script runs in the stand-in, so a response carries no result.
namespace CefSharp
{
    public class JavascriptResponse
    {
        public object Result { get; }
    }
}
