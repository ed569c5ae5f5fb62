// Stand-in for CefSharp's frame. The stand-in renders no page and runs no page script, so a script
// evaluates to no result.
using System.Threading.Tasks;

namespace CefSharp.Internals
{
    internal class Frame : IFrame
    {
        public Task<JavascriptResponse> EvaluateScriptAsync(string script)
        {
            return Task.FromResult(new JavascriptResponse());
        }
    }
}
