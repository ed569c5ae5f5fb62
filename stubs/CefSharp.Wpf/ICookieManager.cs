// Stand-in for CefSharp's ICookieManager: the store of the cookies pages set.
namespace CefSharp
{
    public interface ICookieManager
    {
        bool DeleteCookies(string url, string name);
    }
}
