// Stand-in for CefSharp's AsyncExtensions: task-returning forms of the cookie store's calls.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CefSharp
{
    public static class AsyncExtensions
    {
        /// <summary>
        /// Cookies come from the pages a browser loads; the stand-in loads none, so no address has
        /// a cookie.
        /// </summary>
        public static Task<List<Cookie>> VisitUrlCookiesAsync(this ICookieManager cookieManager, string url, bool includeHttpOnly)
        {
            return Task.FromResult(new List<Cookie>());
        }
    }
}
