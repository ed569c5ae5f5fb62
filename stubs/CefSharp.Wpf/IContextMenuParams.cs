// Stand-in for CefSharp's IContextMenuParams: a parameter or result type of the handler interfaces; no member is used.
namespace CefSharp
{
    public interface IContextMenuParams
    {
    }
}
