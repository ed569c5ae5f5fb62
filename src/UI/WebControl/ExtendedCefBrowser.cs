/*
 * Wraps the WPF Chromium browser control so it serves as its own focus and context-menu handler,
 * routes load errors into metrics and an optional error callback, and holds back cookie and proxy
 * work until the underlying browser is initialized. Callers set a proxy with SafeSetProxy and ask
 * for a page with SafeLoadUrl. The URL is only stored until SetProxy has applied the proxy or
 * given up, and isProxySet with the lock on syncLock coordinates those two paths. Three setters
 * install alternative request handlers: one blocks listed hosts and lets the user pick a client
 * certificate, and one diverts links out of a text viewer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using CefSharp;
using CefSharp.Wpf;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using CefSharp.Internals;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using System.Security.Cryptography;
using WorkSpacesClient.Common.Services.Metrics;
using CefSharp.Handler;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using Cookie = System.Net.Cookie;

namespace WorkSpacesClient.Windows.UI.WebControl
{
    internal class ExtendedCefBrowser : ChromiumWebBrowser, IFocusHandler, IContextMenuHandler, ILoadHandler
    {
        /// <summary>
        /// Latest URL passed to SafeLoadUrl, kept so SetProxy can load it once proxy setup ends;
        /// while it is null, InternalLoadUrl does nothing.
        /// </summary>
        private Uri _urlToLoad;
        /// <summary>
        /// Stored by SafeSetProxy so OnBrowserInitialized can read it when the browser becomes
        /// ready.
        /// </summary>
        private ProxySettings _proxySettings;
        /// <summary>
        /// Becomes true once proxy setup has succeeded, failed or been skipped, and nothing here
        /// sets it back to false; until then SafeLoadUrl only records the URL.
        /// </summary>
        private bool isProxySet;
        /// <summary>
        /// Optional; OnLoadError skips it when null.
        /// </summary>
        private Action<string> returnErrorCode;
        /// <summary>
        /// Static, so every instance shares one lock; it guards _urlToLoad and isProxySet between
        /// SafeLoadUrl and the UI-thread task in SetProxy.
        /// </summary>
        private static object syncLock = new object();

        public bool EnableJavaScript
        {
            // True only when the setting is explicitly Enabled, so CefState.Default reads as
            // false.
            get { return BrowserSettings.Javascript == CefState.Enabled; }
            set { BrowserSettings.Javascript = value ? CefState.Enabled : CefState.Disabled; }
        }

        public void SetReturnErrorCodeAction(Action<string> action)
        {
            this.returnErrorCode = action;
        }

        public void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame,
            IContextMenuParams parameters, IMenuModel model)
        {
            // Clearing the model removes every default item, so right-clicking offers no menu
            // entries.
            model.Clear();
        }

        public bool OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame,
            IContextMenuParams parameters, CefMenuCommand commandId,
            CefEventFlags eventFlags)
        {
            // False leaves command handling to CEF's default behavior.
            return false;
        }

        public void OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame)
        {
        }

        public bool RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame,
            IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback)
        {
            // False lets CEF show its own menu, which is now empty.
            return false;
        }

        public void OnGotFocus(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {

        }

        public bool OnSetFocus(IWebBrowser chromiumWebBrowser, IBrowser browser, CefFocusSource source)
        {
            // False allows the browser to take focus.
            return false;
        }

        public void OnTakeFocus(IWebBrowser chromiumWebBrowser, IBrowser browser, bool next)
        {
            // CEF calls this when focus leaves the browser, for example on tabbing past its last
            // element. The work runs on the WPF dispatcher because Keyboard and UIElement must be
            // used on the UI thread. The next flag is not read, so focus always moves forward.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    (Keyboard.FocusedElement as UIElement).MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
                catch (Exception)
                {
                    // Reached when no element holds keyboard focus (the cast yields null and the
                    // call throws) or when MoveFocus itself throws.
                    Log.Error("Unable to move focus to the next element");
                }
            }));
        }

        /// <summary>
        /// Registers this instance as focus and menu handler, turns JavaScript on, and subscribes
        /// to LoadError.
        /// </summary>
        public ExtendedCefBrowser() : base()
        {
#pragma warning disable
            this.FocusHandler = this;
#pragma warning restore
            // This needs to be enabled to allow the service portal to interact with users e.g. confirm if user really wants to reset their device from their portal
            // If this is explicitly disabled, Service portal will display a white screen and not display any information
#pragma warning disable
            this.EnableJavaScript = true;
#pragma warning restore
#pragma warning disable
            this.MenuHandler = this;
#pragma warning restore

            // OnLoadError is reached through this event subscription.
            this.LoadError += ExtendedCefBrowser_LoadError;
        }

        private void ExtendedCefBrowser_LoadError(object sender, LoadErrorEventArgs e)
        {
            OnLoadError((IWebBrowser)sender, e);
        }

        /// <summary>
        /// A null URL and a null name make DeleteCookies remove every cookie; if the browser is not
        /// ready yet, the deletion waits for initialization.
        /// </summary>
        public void ClearCookies()
        {
            if (IsBrowserInitialized)
            {
                this.GetCookieManager().DeleteCookies(null, null);
            }
            else
            {
                // Deferred until the IsBrowserInitialized property changes; the check inside skips
                // a change to the uninitialized state.
                IsBrowserInitializedChanged += delegate (object sender, DependencyPropertyChangedEventArgs arg)
                                                {
                                                    if (IsBrowserInitialized)
                                                    {
                                                        this.GetCookieManager().DeleteCookies(null, null);
                                                    }
                                                };
            }
        }

        /// <summary>
        /// Same deferral pattern as ClearCookies, limited to cookies visible for url.
        /// </summary>
        public void DeleteCookie(Uri url)
        {
            if (IsBrowserInitialized)
            {
                DeleteAllCookiesForUri(url);
            }
            else
            {
                IsBrowserInitializedChanged += delegate (object sender, DependencyPropertyChangedEventArgs arg)
                {
                    if (IsBrowserInitialized)
                    {
                        DeleteAllCookiesForUri(url);
                    }
                };
            }
        }

        /// <summary>
        /// Deletes one cookie at a time by name, scoped to url.AbsoluteUri, because
        /// GetCookiesFromCookieManager keeps only names and values.
        /// </summary>
        private void DeleteAllCookiesForUri(Uri url)
        {
            foreach (Cookie c in GetCookiesFromCookieManager(url))
            {
                this.GetCookieManager().DeleteCookies(url.AbsoluteUri, c.Name);
            }
        }

        /// <summary>
        /// When the browser is ready, reads the cookies directly. Otherwise it blocks the calling
        /// thread until the initialization event reports the browser ready, and returns null if the
        /// wait fails with an AggregateException.
        /// </summary>
        public IEnumerable<Cookie> GetCookies(Uri url)
        {
            if (IsBrowserInitialized)
            {
                return GetCookiesFromCookieManager(url);
            }
            else
            {
                try
                {
                    Log.Info("Before browser is ready and trying to get cookies");
                    // .Result rethrows a task failure wrapped in AggregateException, which the
                    // catch below handles.
                    IEnumerable<Cookie> ret = GetCookiesTask(url).Result;
                    Log.Info("After browser is ready and done getting cookies");

                    return ret;
                }
                catch (AggregateException ae)
                {
                    Log.Error(string.Format("Failed to get cookies while waiting on browser {0} and trace {1}", ae.Message, ae.StackTrace));
                }
                return null;
            }
        }

        private Task<IEnumerable<Cookie>> GetCookiesTask(Uri url)
        {
            TaskCompletionSource<IEnumerable<Cookie>> taskCompletionSource = new TaskCompletionSource<IEnumerable<Cookie>>();
            // The task stays pending until a change event finds the browser initialized; a change
            // to the uninitialized state leaves it unfinished.
            this.IsBrowserInitializedChanged += delegate (object sender, DependencyPropertyChangedEventArgs arg)
            {
                Log.Info("Received browser initialized change event");
                if (IsBrowserInitialized)
                {
                    Log.Info("Browser is ready now to get cookies");
                    taskCompletionSource.SetResult(GetCookiesFromCookieManager(url));
                }
            };

            return taskCompletionSource.Task;
        }

        private IEnumerable<Cookie> GetCookiesFromCookieManager(Uri url)
        {
            // Blocks on the asynchronous visit. includeHttpOnly is passed as false, so HttpOnly
            // cookies are left out, and each cookie keeps only its name and value, dropping
            // domain, path and expiry.
            return this.GetCookieManager().VisitUrlCookiesAsync(url.ToString(), false).Result.ConvertAll(c => new Cookie(c.Name, c.Value));
        }

        /// <summary>
        /// Records the URL and loads it only if proxy setup has already finished; otherwise
        /// SetProxy loads it later through InternalLoadUrl. A second call before then replaces the
        /// first URL, so only the latest is loaded.
        /// </summary>
        public void SafeLoadUrl(Uri url)
        {
            lock (syncLock)
            {
                _urlToLoad = url;
                if (isProxySet)
                {
                    Log.Debug("Proxy set. Loading URL");
                    this.Load(_urlToLoad.AbsoluteUri);
                }
                else
                {
                    Log.Debug("Proxy not set. URL was not loaded");
                }
            }
        }

        /// <summary>
        /// Loads the pending URL if SafeLoadUrl stored one; does nothing when no URL has been
        /// requested yet.
        /// </summary>
        private void InternalLoadUrl()
        {
            if (_urlToLoad != null)
            {
                this.Load(_urlToLoad.AbsoluteUri);
            }
        }

        /// <summary>
        /// When the browser is not ready, OnBrowserInitialized reads _proxySettings only as the
        /// event fires. Settings passed in several calls before initialization therefore all
        /// resolve to the last ones given.
        /// </summary>
        public void SafeSetProxy(ProxySettings proxySettings)
        {
            _proxySettings = proxySettings;

            if (IsBrowserInitialized)
            {
                SetProxy(proxySettings);
            }
            else
            {
                IsBrowserInitializedChanged += OnBrowserInitialized;
            }
        }

        private void OnBrowserInitialized(object sender, DependencyPropertyChangedEventArgs arg)
        {
            if (IsBrowserInitialized)
            {
                SetProxy(_proxySettings);
            }
        }

        /// <summary>
        /// Gets the request context first; if that throws, the pending URL loads with no proxy
        /// configured. Otherwise the preference is set on the CEF UI thread, where request-context
        /// preferences must be changed, and the pending URL is loaded afterwards whether or not
        /// setting it succeeded.
        /// </summary>
        private void SetProxy(ProxySettings proxySettings)
        {
            string mode = ParseProxyMode(proxySettings);

            IRequestContext rc;
            try
            {
                rc = GetBrowser().GetHost().RequestContext;
            }
            catch (Exception e)
            {
                Log.Warning($"Tried retrieving browser request context, but threw an exception. No proxy will be configured. {e}");
                this.isProxySet = true; // This variable is used to indicate we can try loading the URL as we have done all we can in regards to proxy set up
                this.InternalLoadUrl();
                return;
            }

            Cef.UIThreadTaskFactory.StartNew(delegate
            {
                var values = new Dictionary<string, object>();
                values["mode"] = mode;

                //this checks proxy type and sets the server address and port based on the proxy type, else it just ignores creation of the tag
                if (mode == "fixed_servers")
                {
                    values["server"] = "http://" + proxySettings.ProxyAddress + ":" + proxySettings.ProxyPort;
                }

                string errorMessage;

                //proxy setting is being deprecated by CEF and the new way is using request_context. 
                //cefsharp is on a version that hasnt shifted to this as of yet. 
                //SetPreference uses request_context instead of chromium store and hence we are able to get this to work
                if (!rc.SetPreference("proxy", values, out errorMessage))
                {
                    Log.Error("Setting Proxy Failed and no proxy will be configured: {0}", errorMessage);
                }

                // Taken so that a concurrent SafeLoadUrl either sees isProxySet as false and
                // leaves loading to this block, or stores its URL before this block loads it.
                lock (syncLock)
                {
                    isProxySet = true;  // This variable is used to indicate we can try loading the URL as we have done all we can in regards to proxy set up
                    this.InternalLoadUrl();
                }
            });
        }

        /// <summary>
        /// Maps settings to a Chromium proxy mode: null or SYSTEM give system, NONE gives direct,
        /// and any other type gives fixed_servers.
        /// </summary>
        private static string ParseProxyMode(ProxySettings proxySettings)
        {
            string mode = "system";

            if (proxySettings == null)
            {
                Log.Debug("Received null proxySettings, OS level proxy will be used");
            }
            else if (proxySettings.ProxyType == ProxyType.SYSTEM)
            {
                Log.Debug("OS level proxy will be used");
            }
            else if (proxySettings.ProxyType == ProxyType.NONE)
            {
                Log.Debug("No proxy will be used");
                mode = "direct";
            }
            else
            {
                Log.Debug("Custom proxy will be used. Proxy Address: {0}, Proxy Port: {1}", proxySettings.ProxyAddress, proxySettings.ProxyPort);
                mode = "fixed_servers";
            }

            return mode;
        }

        /// <summary>
        /// Each of these three setters replaces RequestHandler, so only the one set last is active.
        /// This one blocks only the default host and reports each certificate the user chooses.
        /// </summary>
        public void SetCallbacks(Action<string> setLoadingURLCallback, Action<X509Certificate2> certSelectionCallback)
        {
            this.RequestHandler = new RequestHandlerImpl(setLoadingURLCallback, certSelectionCallback);
        }

        /// <summary>
        /// Blocks the default host plus the given list; no certificate callback is stored, so
        /// certificate selection still works but nobody is notified.
        /// </summary>
        public void SetRequestHandlerWithBlockList(Action<string> loadingURLCallback, List<string> loadingBlockList)
        {
            this.RequestHandler = new RequestHandlerImpl(loadingURLCallback, loadingBlockList);
        }

        /// <summary>
        /// Installs the handler that keeps navigation inside the viewer only for URLs containing
        /// urlContent.
        /// </summary>
        public void SetTextViewerHyperLinkCallback(Action<string> setLoadingURLCallback, string urlContent)
        {
            this.RequestHandler = new TextViewerRequestHandler(setLoadingURLCallback, urlContent);
        }

        public void OnLoadingStateChange(IWebBrowser chromiumWebBrowser, LoadingStateChangedEventArgs loadingStateChangedArgs)
        {
        }

        public void OnFrameLoadStart(IWebBrowser chromiumWebBrowser, FrameLoadStartEventArgs frameLoadStartArgs)
        {
        }

        public void OnFrameLoadEnd(IWebBrowser chromiumWebBrowser, FrameLoadEndEventArgs frameLoadEndArgs)
        {
        }

        /// <summary>
        /// Errors for the fixed blocked redirect prefix are expected, because RequestHandlerImpl
        /// cancels that navigation, so they are dropped before any metric is emitted. The code
        /// reaches the callback formatted with "d", which gives its integer value rather than the
        /// enum name.
        /// </summary>
        public void OnLoadError(IWebBrowser chromiumWebBrowser, LoadErrorEventArgs e)
        {
            if (e.FailedUrl.StartsWith("https://login-callback.example"))
            {
                // Ignore errors for the blocked redirect URL
                return;
            }

            Metric.Emit(Operation.Login, MetricName.LoadError, 1, new KeyValuePair<Dimension, string>(Dimension.ErrorCode, e.ErrorCode.ToString()), new KeyValuePair<Dimension, string>(Dimension.Url, e.FailedUrl));
            Log.Error(string.Format("Failed to load {0}, error : {1} ", e.FailedUrl, e.ErrorCode));
            
            // Invoke runs the callback synchronously on the WPF UI thread, so the CEF thread that
            // raised the error waits until the callback returns.
            Application.Current.Dispatcher.Invoke(new Action(() => {
                this.returnErrorCode?.Invoke(e.ErrorCode.ToString("d"));
            }));
        }

        // Define class that inherits from IRequestHandler to customize browser request handling.
        // More info at https://github.com/cefsharp/CefSharp/wiki/General-Usage#irequesthandler
        // Current implementation is to provide custom client cert selection to user if needed
        public class RequestHandlerImpl : IRequestHandler
        {
            /// <summary>
            /// These OIDs are compared by their string Value in FilterCertificates.
            /// </summary>
            private static readonly Oid ENHANCED_KEY_USAGE = new Oid("2.5.29.37");
            private static readonly Oid KEY_USAGE_SMART_CARD_LOGON = new Oid("1.3.6.1.4.1.311.20.2.2");
            private static readonly Oid KEY_USAGE_CLIENT_AUTHENTICATION = new Oid("1.3.6.1.5.5.7.3.2");

            private Action<string> _setLoadingURL;
            private Action<X509Certificate2> _certSelectionCallback;

            //specific entities that we want to claim ownership of to break a redirect loop
            private const string DEFAULT_BLOCKED_URL = "login-callback.example";
            /// <summary>
            /// Starts with the default host; the list-based constructor merges further entries into
            /// it.
            /// </summary>
            private List<String> _blockedUrls = new List<string> { DEFAULT_BLOCKED_URL };

            /// <summary>
            /// This constructor keeps only the default blocked host.
            /// </summary>
            public RequestHandlerImpl(Action<string> setAuthCompleteURL, Action<X509Certificate2> certSelectionCallback)
            {
                _setLoadingURL = setAuthCompleteURL;
                _certSelectionCallback = certSelectionCallback;
            }

            public RequestHandlerImpl(Action<string> setAuthCompleteURL, List<string> blockList)
            {
                _setLoadingURL = setAuthCompleteURL;
                // Union drops duplicates, so passing the default host again adds nothing; a null
                // blockList makes Union throw.
                _blockedUrls = _blockedUrls.Union(blockList).ToList();
            }

            public bool GetAuthCredentials(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback)
            {
                //Always return false unless we want to supply credentials
                return false;
            }

            public IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling)
            {
                // Each request gets a new CustomResourceRequestHandler, which reports HTTP error
                // responses.
                return new CustomResourceRequestHandler();
            }

            /// <summary>
            /// Reports every navigation URL to the callback, blocked ones included, before
            /// deciding. Returning true cancels the navigation.
            /// </summary>
            public bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect)
            {
                _setLoadingURL(request.Url);

                //It sends the URL with https appended to it . the URI thereafter detects that as invalid scheme only if data is print'ed.
                //if only url is being printed, it correctly splits the url into just the host name and we are able to block it
                Uri uri = new Uri(request.Url);

                if (_blockedUrls.Contains(uri.Host) || _blockedUrls.Contains(uri.GetLeftPart(UriPartial.Authority)))
                {
                    Log.Debug("Blocked load - URI contains the blocked url");
                    return true;
                }

                return false;
            }


            /// <summary>
            /// False lets CEF cancel the request on a certificate error.
            /// </summary>
            public bool OnCertificateError(IWebBrowser chromiumWebBrowser, IBrowser browser, CefErrorCode errorCode, string requestUrl, ISslInfo sslInfo, IRequestCallback callback)
            {
                return false;
            }

            /// <summary>
            /// False leaves tab-opened URLs to CEF's default handling.
            /// </summary>
            public bool OnOpenUrlFromTab(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, WindowOpenDisposition targetDisposition, bool userGesture)
            {
                return false;
            }

            public void OnPluginCrashed(IWebBrowser chromiumWebBrowser, IBrowser browser, string pluginPath)
            {
                return;
            }

            public bool OnQuotaRequest(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, long newSize, IRequestCallback callback)
            {
                return false;
            }

            public void OnRenderProcessTerminated(IWebBrowser chromiumWebBrowser, IBrowser browser, CefTerminationStatus status)
            {
                return;
            }

            public void OnRenderViewReady(IWebBrowser chromiumWebBrowser, IBrowser browser)
            {
                return;
            }

            // The host may be a domain that does not exactly match the certificate
            // This callback can be used to control client authenication
            public bool OnSelectClientCertificate(IWebBrowser chromiumWebBrowser, IBrowser browser, bool isProxy, string host, int port, X509Certificate2Collection certificates, ISelectClientCertificateCallback callback)
            {
                // Returns true on every path, which tells CEF the selection is handled here.
                // callback.Select receives the chosen certificate, or null when there are no
                // candidates, the user cancels, or an exception occurs.
                Log.Debug($"CEF Browser OnSelectClientCertificate called while accessing host : {host} and port : {port}");

                try
                {
                    // Filter out expired certificates
                    X509Certificate2Collection certificateCollection = certificates.Find(X509FindType.FindByTimeValid, DateTime.Now, false);

                    // Filter out unqualified certificates
                    certificateCollection = FilterCertificates(certificateCollection);

                    // For example, if three certificates are presented, one is expired and one
                    // lacks the smart card logon usage, a single one remains and the picker is
                    // shown with it.
                    if (certificateCollection.Count == 0)
                    {
                        HandleClientCertificateSelectionError("No valid certificates found for user.", callback, MetricResult.Failure);
                        return true;
                    }

                    // Shows the Windows certificate picker modally; cancelling it returns an empty
                    // collection.
                    X509Certificate2Collection selection = X509Certificate2UI.SelectFromCollection(
                        certificateCollection, LocalizedStrings.CERTIFICATE_DIALOG_TITLE,
                        LocalizedStrings.CERTIFICATE_DIALOG_DESCRIPTION, X509SelectionFlag.SingleSelection);
                    if (selection.Count == 0)
                    {
                        HandleClientCertificateSelectionError("No certificate was selected by user.", callback, MetricResult.Failure);
                        return true;
                    }

                    // SingleSelection allows at most one item, so index 0 is the user's choice.
                    X509Certificate2 cert = selection[0];

                    // The caller, if any, is told which certificate was chosen before CEF receives it.
                    _certSelectionCallback?.Invoke(cert);
                    Log.Debug($"User selected certificate Name : {cert.GetNameInfo(X509NameType.SimpleName, true)}, Subject : {cert.Subject}");

                    // Hands the certificate to CEF so the pending TLS handshake can continue.
                    callback.Select(cert);
                    // If reaches here, user had successfully selected a certificate, consider it a success in local validation
                    Metric.Emit(Operation.ClientCertificateSelection, MetricResult.Success);
                }
                catch (Exception e)
                {
                    Log.Error($"Exception : {e}");
                    HandleClientCertificateSelectionError("Exception encountered while trying to get user to select a certificate.", callback, MetricResult.Error);
                }

                return true;
            }

            /// <summary>
            /// Select(null) continues the request without a client certificate instead of leaving
            /// CEF waiting for an answer.
            /// </summary>
            private void HandleClientCertificateSelectionError(string message, ISelectClientCertificateCallback callback, MetricResult result)
            {
                Log.Warning($"Issues with selecting client certificate. {message}");
                callback.Select(null);
                Metric.Emit(Operation.ClientCertificateSelection, result);
            }

            /// <summary>
            /// Keeps a certificate only if an extension whose OID equals ENHANCED_KEY_USAGE lists
            /// both the KEY_USAGE_SMART_CARD_LOGON and KEY_USAGE_CLIENT_AUTHENTICATION OIDs. A
            /// certificate with no such extension is dropped.
            /// </summary>
            private X509Certificate2Collection FilterCertificates(X509Certificate2Collection certificates)
            {
                X509Certificate2Collection filteredCollection = new X509Certificate2Collection();

                // for some certs CEF will not be able to access the x509 certificate information
                foreach (X509Certificate2 certificate in certificates)
                {
                    if (certificate.Extensions != null)
                    {
                        foreach (X509Extension extension in certificate.Extensions)
                        {
                            // it may be null, check for that first
                            if (extension != null)
                            {
                                // the enhanced key usage of the cert is checked to see if it is candidate for authn. if so that is what we send back to cef so the server side can request the client cert
                                // upon request, Cef accesses the smart card slot and asks the user for the pin.
                                // CEF requires both Smart Card Logon and CLIENT AUTHENTICATION are present
                                if (ENHANCED_KEY_USAGE.Value.Equals(extension.Oid.Value))
                                {
                                    // The OidCollection string indexer returns null when no entry
                                    // matches, which the test below relies on.
                                    OidCollection keyUsages = ((X509EnhancedKeyUsageExtension)extension).EnhancedKeyUsages;
                                    if (keyUsages[KEY_USAGE_SMART_CARD_LOGON.Value] != null && keyUsages[KEY_USAGE_CLIENT_AUTHENTICATION.Value] != null)
                                    {
                                        filteredCollection.Add(certificate);
                                    }
                                }
                            }
                        }
                    }
                }

                return filteredCollection;
            }
        }

        // Class to handle resource load completion and report failed requests
        public class CustomResourceRequestHandler : ResourceRequestHandler
        {
            /// <summary>
            /// Any status of 400 or above, covering client and server errors, is logged and emitted
            /// as a login load-error metric with the status text. Successes and redirects pass
            /// straight through to the base handler.
            /// </summary>
            protected override void OnResourceLoadComplete(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response, UrlRequestStatus status, long receivedContentLength)
            {
                // Success response code is 200
                if (response.StatusCode >= 400)
                {
                    Metric.Emit(Operation.Login, MetricName.LoadError, 1, new KeyValuePair<Dimension, string>(Dimension.ErrorCode, response.StatusCode.ToString()), new KeyValuePair<Dimension, string>(Dimension.Url, request.Url), new KeyValuePair<Dimension, string>(Dimension.ErrorMessage, response.StatusText));
                    Log.Error(string.Format("Failed to load {0}, error : {1}, reason : {2}", request.Url, response.StatusCode, response.StatusText));
                }

                // Base processing runs for every response, failed ones included.
                base.OnResourceLoadComplete(chromiumWebBrowser, browser, frame, request, response, status, receivedContentLength);
            }
        }

        /// <summary>
        /// Keeps the viewer's own content in the browser and hands every other navigation to the
        /// callback instead of opening it.
        /// </summary>
        public class TextViewerRequestHandler : IRequestHandler
        {
            private Action<string> _loadingUrlCallback;
            private string _urlContent;

            public TextViewerRequestHandler(Action<string> loadingUrlCallback, string urlContent)
            {
                _loadingUrlCallback = loadingUrlCallback;
                _urlContent = urlContent;
            }

            public bool GetAuthCredentials(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback)
            {
                //Always return false unless we want to supply credentials
                return false;
            }

            public IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling)
            {
                // Null means requests get CEF's default resource handling, so no HTTP error
                // metrics are emitted for this viewer.
                return null;
            }

            public bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect)
            {
                // Empty URLs and URLs containing _urlContent (a case-sensitive invariant-culture
                // match) load normally. Any other URL, such as a clicked hyperlink, is passed to
                // the callback, and returning true cancels it in the browser.
                if (string.IsNullOrEmpty(request.Url) || request.Url.Contains(_urlContent, StringComparison.InvariantCulture))
                {
                    return false;
                }

                _loadingUrlCallback.Invoke(request.Url);

                return true;
            }

            public bool OnCertificateError(IWebBrowser chromiumWebBrowser, IBrowser browser, CefErrorCode errorCode, string requestUrl, ISslInfo sslInfo, IRequestCallback callback)
            {
                return false;
            }

            public bool OnOpenUrlFromTab(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, WindowOpenDisposition targetDisposition, bool userGesture)
            {
                return false;
            }

            public void OnPluginCrashed(IWebBrowser chromiumWebBrowser, IBrowser browser, string pluginPath)
            {
                return;
            }

            public bool OnQuotaRequest(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, long newSize, IRequestCallback callback)
            {
                return false;
            }

            public void OnRenderProcessTerminated(IWebBrowser chromiumWebBrowser, IBrowser browser, CefTerminationStatus status)
            {
                return;
            }

            public void OnRenderViewReady(IWebBrowser chromiumWebBrowser, IBrowser browser)
            {
                return;
            }

            public bool OnSelectClientCertificate(IWebBrowser chromiumWebBrowser, IBrowser browser, bool isProxy, string host, int port, X509Certificate2Collection certificates, ISelectClientCertificateCallback callback)
            {
                // False lets CEF use its default client-certificate handling.
                return false;
            }
        }
    }
}
