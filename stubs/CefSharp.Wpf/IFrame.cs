// Stand-in for CefSharp's IFrame: a frame of a page.
using System.Threading.Tasks;

namespace CefSharp
{
    public interface IFrame
    {
        Task<JavascriptResponse> EvaluateScriptAsync(string script);
    }
}
