// Stand-in for CefSharp's WPF ChromiumWebBrowser: a control that keeps its address, runs each load
// past the request handler and raises the loading events, but fetches and renders nothing.
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using CefSharp.Internals;

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : Control, IWebBrowser, IDisposable
    {
        private static readonly DependencyPropertyKey IsBrowserInitializedPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(IsBrowserInitialized), typeof(bool), typeof(ChromiumWebBrowser),
            new PropertyMetadata(false, (d, e) => ((ChromiumWebBrowser)d).IsBrowserInitializedChanged?.Invoke(d, e)));

        private readonly Browser _browser;
        private volatile bool _isBrowserInitialized;
        private volatile bool _isDisposed;
        private string _pendingUrl;
        private int _navigation;

        public ChromiumWebBrowser()
        {
            _browser = new Browser(this);
            // The browser becomes ready once the dispatcher gets to it, after the constructors of
            // the control and its owner have run.
            Dispatcher.BeginInvoke(new Action(InitializeBrowser));
        }

        public event DependencyPropertyChangedEventHandler IsBrowserInitializedChanged;

        public event EventHandler<LoadErrorEventArgs> LoadError;

        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;

        // Page script posts these messages; the stand-in runs no page script, so none arrives.
#pragma warning disable CS0067
        public event EventHandler<JavascriptMessageReceivedEventArgs> JavascriptMessageReceived;
#pragma warning restore CS0067

        public string Address { get; private set; }

        public IBrowserSettings BrowserSettings { get; } = new BrowserSettings();

        public IRequestHandler RequestHandler { get; set; }

        public IContextMenuHandler MenuHandler { get; set; }

        public IFocusHandler FocusHandler { get; set; }

        /// <summary>
        /// Readable from any thread, unlike the dependency property behind the change event.
        /// </summary>
        public bool IsBrowserInitialized => _isBrowserInitialized;

        /// <summary>
        /// The stand-in runs no page script, so its main frame never has a script context.
        /// </summary>
        public bool CanExecuteJavascriptInMainFrame => false;

        /// <summary>
        /// Keeps the address; before the browser is ready the load waits for it. Any thread may
        /// call this: the navigation runs on the browser's UI thread (Cef.UIThreadTaskFactory).
        /// </summary>
        public void Load(string url)
        {
            Address = url;
            if (!_isBrowserInitialized)
            {
                _pendingUrl = url;
                return;
            }

            _pendingUrl = null;
            Navigate(url);
        }

        public IBrowser GetBrowser()
        {
            return _browser;
        }

        public void Dispose()
        {
            _isDisposed = true;
            StopLoad();
        }

        /// <summary>
        /// Drops every navigation that has not started yet.
        /// </summary>
        internal void StopLoad()
        {
            Interlocked.Increment(ref _navigation);
        }

        private void InitializeBrowser()
        {
            if (_isDisposed)
            {
                return;
            }

            _isBrowserInitialized = true;
            SetValue(IsBrowserInitializedPropertyKey, true);

            // A handler of the change may already have loaded a newer address.
            var url = _pendingUrl;
            _pendingUrl = null;
            if (url != null)
            {
                Navigate(url);
            }
        }

        /// <summary>
        /// The request handler may cancel the navigation, which then fails as aborted; either way
        /// the loading state changes once, as the load ends. A later load, StopLoad or Dispose
        /// drops a navigation that has not started.
        /// </summary>
        private void Navigate(string url)
        {
            var navigation = Interlocked.Increment(ref _navigation);
            Cef.UIThreadTaskFactory.StartNew(() =>
            {
                if (navigation != Volatile.Read(ref _navigation))
                {
                    return;
                }

                if (RequestHandler?.OnBeforeBrowse(this, _browser, _browser.MainFrame, new Request(url), false, false) == true)
                {
                    LoadError?.Invoke(this, new LoadErrorEventArgs(url, CefErrorCode.Aborted));
                }

                LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(_browser));
            });
        }
    }
}
