// Stand-in for CefSharp's global cookie manager. Cookies come from the pages a browser loads; the
// stand-in loads none, so the store is always empty and a deletion always succeeds.
namespace CefSharp.Internals
{
    internal class CookieManager : ICookieManager
    {
        public static readonly CookieManager Global = new CookieManager();

        public bool DeleteCookies(string url, string name)
        {
            return true;
        }
    }
}
