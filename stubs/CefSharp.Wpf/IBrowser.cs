// Stand-in for CefSharp's IBrowser: the browser behind a control.
namespace CefSharp
{
    public interface IBrowser
    {
        IFrame MainFrame { get; }

        IBrowserHost GetHost();

        void StopLoad();
    }
}
