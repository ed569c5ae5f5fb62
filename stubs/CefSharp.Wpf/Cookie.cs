// Stand-in for CefSharp's Cookie: a cookie as the browser's cookie store holds it.
namespace CefSharp
{
    public sealed class Cookie
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
