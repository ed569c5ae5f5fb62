// Stand-in for CefSharp's IMenuModel: the items of a context menu.
namespace CefSharp
{
    public interface IMenuModel
    {
        bool Clear();
    }
}
