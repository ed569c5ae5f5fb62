/*
 * Hosts a CefSharp browser for the sign-in page and a second browser for legal text. The callbacks
 * given to both browsers only store the loading URL, the chosen certificate or the clicked legal
 * link in fields. The LoadingStateChanged handlers later act on those fields. The view model
 * attaches itself through the DataContext change handler and then drives the view through the
 * nested interface. Once the view model claims a navigation, loading stops and later state changes
 * are ignored until SetBrowserUrl runs again. Explicit disposal unhooks the key handler, disposes
 * both browsers and nulls them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using CefSharp;
using WorkSpacesClient.Common.Constants;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Windows.UI.WebControl;
using WorkSpacesClient.Windows.UseCases.HealthCheckUseCase;
using Application = System.Windows.Application;
using Cursors = System.Windows.Input.Cursors;
using Key = System.Windows.Input.Key;
using Point = WorkSpacesClient.Common.Entity.Point;
using Cookie = System.Net.Cookie;

namespace WorkSpacesClient.Windows.UseCases.Authenticate.WarpDriveAuthentication
{
    using WorkSpacesClient.Common.Infrastructure;
    using WorkSpacesClient.Common.UseCases.Infrastructure;

    /// <summary>
    /// Interaction logic for WarpDriveAuthenticationView.xaml
    /// </summary>
    public partial class WarpDriveAuthenticationView : UserControl, IDisposable, WarpDriveAuthenticationView.IWarpDriveAuthenticationView
    {
        #region Constructors

        /**
         * \brief Constructor for WarpDriveAuthenticationView class
         */
        public WarpDriveAuthenticationView()
        {
            // InitializeComponent must run first, because CWBrowser and LegalTextViewer are
            // created from the XAML and are used straight after it.
            InitializeComponent();

            //register to detect shortcut key
            CWBrowser.PreviewKeyDown += WarpDriveViewerPreviewKeyDownHandler;
            // Messages that page script posts through the function named by JsNativeCallFunction
            // are converted to strings and passed to the callback from SetupJSObject. Until
            // SetupJSObject is called, the null-conditional drops them.
            CWBrowser.JavascriptMessageReceived += (_, arg) =>
            {
                _callbackObj?.Invoke(arg.ConvertMessageTo<string>());
            };

            // Set LegalTextViewer callbacks
            LegalTextViewer.EnableJavaScript = false;
            // The hyperlink callback only records the URL. LegalTextViewer_LoadingStateChanged
            // opens it and then clears it.
            LegalTextViewer.SetTextViewerHyperLinkCallback(url =>
                {
                    _legalTextLink = url;
                },
                "legalTextStyles.css"
            );

            // The first callback stores the URL that ChromiumWebBrowser_LoadingStateChanged
            // checks. The second stores the certificate that GetUserSelectedCertificate returns,
            // which is null until one is chosen.
            CWBrowser.SetCallbacks(url =>
                {
                    _loadingUrl = url;
                },
                cert =>
                {
                    _selectedCertificate = cert;
                }
            );

            CWBrowser.SetReturnErrorCodeAction(errorCode =>
            {
                // Dispatcher.Invoke runs the error-code hand-off on this control's UI thread,
                // whatever thread the browser reports on.
                Dispatcher.Invoke(() =>
                {
                    ViewModel.setErrorCode(errorCode);
                });
            });
        }

        #endregion

        #region (private) Methods

        private void WarpDriveViewerPreviewKeyDownHandler(object sender, KeyEventArgs e)
        {
            // Handling the key in the preview event keeps it from reaching the browser. This
            // covers F5 alone, and Ctrl with L, P, or plus or minus on either the main keyboard or
            // the keypad.
            if ((e.Key == Key.F5) // disable refresh key
                || (CtrlKeyPressed(e) &&
                    (e.Key == Key.L
                    || e.Key == Key.P
                    || e.Key == Key.Add
                    || e.Key == Key.OemPlus
                    || e.Key == Key.Subtract
                    || e.Key == Key.OemMinus)))
            {
                e.Handled = true;// disable ctrl + L / P and the zoom shortcuts
            }
        }

        /// <summary>
        /// Either Ctrl key counts as pressed.
        /// </summary>
        private bool CtrlKeyPressed(KeyEventArgs e)
        {
            return e.KeyboardDevice.IsKeyDown(Key.LeftCtrl) || e.KeyboardDevice.IsKeyDown(Key.RightCtrl);
        }

        private string _loadingUrl;
        private string _legalTextLink;
        private X509Certificate2 _selectedCertificate;
        /// <summary>
        /// This is set true when a navigation has been handed to the view model and loading
        /// stopped. It is reset only by SetBrowserUrl.
        /// </summary>
        private bool _isLoadStopped;
        private Uri _wdUrl = null;

        /**
         * \brief Gets the VM for this view.
         */
        public WarpDriveAuthenticationViewModel ViewModel => DataContext as WarpDriveAuthenticationViewModel;

        #endregion

        #region IWarpDriveAuthenticationView Members

        /// <summary>
        /// The flag is cleared before loading so that the new page's navigations can be intercepted
        /// again.
        /// </summary>
        public void SetBrowserUrl(Uri url)
        {
            _wdUrl = url;
            _isLoadStopped = false;
            CWBrowser.SafeLoadUrl(url);
        }

        public void SetBrowserProxy(ProxySettings proxySettings)
        {
            CWBrowser.SafeSetProxy(proxySettings);
        }

        public async Task<string> GetBrowserHtml()
        {
            // Because of ConfigureAwait(false), callers may resume on a thread other than the UI
            // thread.
            return await EvaluateJavaScriptAsync(JavascriptInjector.RetrievePageContent).ConfigureAwait(false);
        }

        public async Task<string> EvaluateJavaScriptAsync(string javascript)
        {
            // An empty script is only logged here; unlike EvaluateJavaScript, the method still
            // goes on to evaluate it.
            if (string.IsNullOrWhiteSpace(javascript))
            {
                Log.Warning("Javascript to be evaluated is null or empty");
            }
            try
            {
                // An empty string comes back when the browser has been disposed, when the main
                // frame can't run script, or when evaluation throws. A non-string result makes the
                // cast throw, and that is caught below.
                if (CWBrowser != null && CWBrowser.CanExecuteJavascriptInMainFrame && CWBrowser.GetMainFrame() != null)
                {
                    var result = await CWBrowser.GetMainFrame().EvaluateScriptAsync(javascript).ConfigureAwait(false);
                    return (string)result.Result;
                }
            }
            catch (Exception e)
            {
                Log.Warning($"Tried executing javascript, but threw an exception. Continuing. {e}");
            }

            return string.Empty;
        }

        /// <summary>
        /// ExecuteScriptAsync is not awaited and its result is never read, so this method always
        /// returns an empty string.
        /// </summary>
        public string EvaluateJavaScript(string javascript)
        {
            string jsReturnedResult = string.Empty;
            if (string.IsNullOrWhiteSpace(javascript))
            {
                Log.Warning("Javascript to be evaluated is null or empty");
                return jsReturnedResult;
            }

            try
            {
                if (CWBrowser != null && CWBrowser.CanExecuteJavascriptInMainFrame)
                {
                    CWBrowser?.ExecuteScriptAsync(javascript);
                }
            }
            catch (Exception e)
            {
                Log.Warning($"Tried executing javascript, but threw an exception. Continuing. {e}");
            }
            return jsReturnedResult;
        }

        public void SetRememberMeOnUi(bool adminEnabled, bool userEnabled)
        {
            // Hidden keeps the checkbox's layout space. When the admin setting is off, IsChecked
            // is left unchanged.
            if (adminEnabled)
            {
                RememberMe.Visibility = Visibility.Visible;
                RememberMe.IsChecked = userEnabled;
            }
            else
            {
                RememberMe.Visibility = Visibility.Hidden;
            }
        }

        #endregion

        private void WarpDriveAuthenticationView_OnDataContextChanged(object sender,
            DependencyPropertyChangedEventArgs e)
        {
            // Gives this view to the view model, which then begins the page.
            ViewModel?.SetView(this);
        }

        private async void OnRememberMeClicked(object sender, RoutedEventArgs e)
        {
            var checkBox = (CheckBox)sender;
            // The async void handler lets the presenter save the choice without blocking the
            // click.
            await ViewModel.SetRememberMeFromUiAsync(checkBox.IsChecked.Value);
        }

        public void SetLegalText(string legalBannerDescription, bool isCoBranded, string legalTextViewer)
        {
            var legalHtmlString = ViewModel.CreateLegalBannerHtmlString(legalBannerDescription, isCoBranded, legalTextViewer);

            LegalTextViewer.LoadHtml(legalHtmlString);
        }

        #region IJSNative members
        private Action<string> _callbackObj;

        /// <summary>
        /// Only one callback is kept, so a later call replaces the earlier one.
        /// </summary>
        public void SetupJSObject(Action<string> callback)
        {
            _callbackObj = callback;
        }

        public string JsNativeCallFunction => "CefSharp.PostMessage";
        #endregion

        #region IDispose

        /**
         * \brief Explicitly disposes the browsers of this view.
         */
        void IDisposable.Dispose()
        {
            //deregister from shortcut key 
            CWBrowser.PreviewKeyDown -= WarpDriveViewerPreviewKeyDownHandler;

            // After nulling, the JavaScript methods see a null CWBrowser and return an empty
            // string.
            CWBrowser.Dispose();
            CWBrowser = null;

            LegalTextViewer.Dispose();
            LegalTextViewer = null;
        }

        #endregion

        public void DeleteCookie(Uri url)
        {
            CWBrowser.DeleteCookie(url);
        }

        public IEnumerable<Cookie> GetCookies(Uri url)
        {
            return CWBrowser.GetCookies(url);
        }

        public X509Certificate2 GetUserSelectedCertificate()
        {
            return _selectedCertificate;
        }

        public bool IsRememberMeEnabled()
        {
            // An indeterminate (null) state counts as not checked.
            return RememberMe.IsChecked.GetValueOrDefault();
        }

        public Point GetWindowPosition()
        {
            // The window is read through the application dispatcher, so the view model can call
            // this after awaits that leave it off the UI thread.
            return Application.Current.Dispatcher.Invoke(() =>
            {
                var window = Window.GetWindow(this);
                return new Point(window.Left, window.Top);
            });
        }

        public WindowZLayerState GetWindowState()
        {
            return Application.Current.Dispatcher.Invoke(() =>
            {
                var window = Window.GetWindow(this);
                // Minimized is checked first, so a minimized window reports Minimized even if it
                // is active.
                if (window.WindowState == WindowState.Minimized)
                {
                    return WindowZLayerState.Minimized;
                }

                return window.IsActive ? WindowZLayerState.FocusInThisProcess : WindowZLayerState.FocusInOtherProcess;
            });
        }

        #region ChormiumBrowser Event

        private void ChromiumWebBrowser_LoadingStateChanged(object sender, LoadingStateChangedEventArgs e)
        {
            // Nothing is done until the browser has reported a URL.
            if (string.IsNullOrEmpty(_loadingUrl))
            {
                return;
            }

            // Once a navigation has been intercepted and loading stopped, later state changes are
            // ignored until SetBrowserUrl loads a page again.
            if (!_isLoadStopped)
            {
                var uri = new Uri(_loadingUrl);
                // CEF raises this event on its own thread. Invoke moves the view-model check onto
                // the application UI thread and logs any failure rather than letting it escape
                // into CEF.
                Dispatcher.Invoke(() =>
                {
                    try
                    {
                        if (ViewModel.ShoudWebPageNavigating(uri))
                        {
                            ViewModel.WebPageNavigating(uri);
                            // The flag is set before StopLoad, so the state change that stopping
                            // raises is ignored.
                            _isLoadStopped = true;
                            e.Browser.StopLoad();
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex.Message + Environment.NewLine + ex.StackTrace + " Error invoking from CEF UI thread to App UI thread.");
                    }
                });
            }
        }

        #endregion

        private void LegalTextViewer_LoadingStateChanged(object sender, LoadingStateChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(_legalTextLink))
            {
                return;
            }

            // The shell opens a web or mail link in the default handler, and drops any other;
            // clearing it afterwards ensures each click opens only once.
            if (HealthCheckPopupItem.IsBrowsableLink(_legalTextLink))
            {
                // UseShellExecute hands the link to the system's default handler.
                Process.Start(new ProcessStartInfo() { FileName = _legalTextLink, UseShellExecute = true });
            }
            // Clearing the link means each click opens it at most once; links that are not
            // browsable are dropped.
            _legalTextLink = null;
        }

        /// <summary>
        /// The view model depends only on this interface, so it can drive the view without knowing
        /// the WPF control.
        /// </summary>
        public interface IWarpDriveAuthenticationView : IDisposable
        {
            void SetBrowserUrl(Uri url);
            void SetBrowserProxy(ProxySettings proxySettings);
            Task<string> GetBrowserHtml();
            Task<string> EvaluateJavaScriptAsync(string javascript);
            string EvaluateJavaScript(string javascript);
            void SetRememberMeOnUi(bool adminEnabled, bool userEnabled);
            void SetLegalText(string legalBannerDescription, bool isCoBranded, string legalTextViewer);
            void SetupJSObject(Action<string> callback);
            string JsNativeCallFunction { get; }
            void DeleteCookie(Uri url);
            IEnumerable<Cookie> GetCookies(Uri url);
            X509Certificate2 GetUserSelectedCertificate();
            bool IsRememberMeEnabled();
            Point GetWindowPosition();
            WindowZLayerState GetWindowState();
        }
    }
}
