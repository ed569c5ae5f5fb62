// Stand-in for CefSharp's browser and browser host: the browser behind one control.
using CefSharp.Wpf;

namespace CefSharp.Internals
{
    internal class Browser : IBrowser, IBrowserHost
    {
        private readonly ChromiumWebBrowser _control;

        public Browser(ChromiumWebBrowser control)
        {
            _control = control;
        }

        public IFrame MainFrame { get; } = new Frame();

        public IRequestContext RequestContext { get; } = new RequestContext();

        public IBrowserHost GetHost()
        {
            return this;
        }

        /// <summary>
        /// This drops only navigations that have not started. In CefSharp, StopLoad also stops the
        /// running load.
        /// </summary>
        public void StopLoad()
        {
            _control.StopLoad();
        }
    }
}
