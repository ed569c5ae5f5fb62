/*
 * Code-behind for the DCA login view, which hosts two web controls: WarpDriveViewer shows the
 * login page and LegalTextViewer shows the legal banner. When the DataContext changes, the view
 * attaches itself to the view model. From then on, login-page navigation is routed through the
 * view model, which can cancel it. Script evaluation is marshalled onto the viewer's dispatcher.
 * Links clicked in the banner are cancelled and sent as NAVIGATE JSON messages to the callback set
 * by SetupJSObject. After the login URL finishes loading, a script that rewrites
 * XMLHttpRequest.open is injected unless a per-user registry value is present.
 */
using System;
using System.Globalization;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using WorkSpacesClient.Common.Constants;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.UI.WebControl;

namespace WorkSpacesClient.Windows.UseCases.Authenticate.WarpDriveAuthentication.DCAWarpDriveAuthentication
{
    public partial class DCAWarpDriveAuthenticationView : IWarpDriveAuthenticationView
    {
        /// <summary>
        /// Holds the callback from SetupJSObject. Until that is called it is null, so banner link
        /// clicks are cancelled without any message being sent.
        /// </summary>
        private Action<string> _callbackObject = null;
        /// <summary>
        /// Stores the URL last passed to SetBrowserUrl. NavigationCompleted compares against it to
        /// decide whether to inject script.
        /// </summary>
        private Uri _wdUrl;
        private string _overrideXHROpenJavaScript = @"(function(open) {
                var xhrOpenRequestUrl;
                XMLHttpRequest.prototype.open = function(method, url, async, user, password) {
                    xhrOpenRequestUrl = url;
                    var i;
                    for(i = 0; i < arguments.length; i++) {
                        if ((typeof arguments[i] === 'string' || arguments[i] instanceof String ) && arguments[i].indexOf('validateClientSso') > -1) {
                            arguments[i] = 'https://';
                            break;
                        }
                    }
                   open.apply(this, arguments);
                };
            })(XMLHttpRequest.prototype.open)";

        public DCAWarpDriveAuthenticationView()
        {
            InitializeComponent();
            _callbackObject = null;
            WarpDriveViewer.PreviewKeyDown += WarpDriveViewerPreviewKeyDownHandler;
        }

        private void WarpDriveViewerPreviewKeyDownHandler(object sender, KeyEventArgs e)
        {
            // Swallows F5 and the Ctrl+L, Ctrl+P, Ctrl+plus and Ctrl+minus combinations, covering
            // both the main-keyboard and keypad plus and minus keys. For example, Ctrl+P makes the
            // whole condition false, so the key is marked handled, while a plain P returns here
            // and reaches the page.
            if (e.Key != Key.F5 && (!CtrlKeyPressed(e) || (e.Key != Key.L && e.Key != Key.P && e.Key != Key.Add && e.Key != Key.OemPlus && e.Key != Key.Subtract && e.Key != Key.OemMinus)))
            {
                return;
            }

            e.Handled = true;
        }

        private bool CtrlKeyPressed(KeyEventArgs e)
        {
            return e.KeyboardDevice.IsKeyDown(Key.LeftCtrl) || e.KeyboardDevice.IsKeyDown(Key.RightCtrl);
        }

        private void WarpDriveViewer_OnNavigating(object sender, FixNavigationStartingEventArgs webViewControlNavigationStartingEventArgs)
        {
            ViewModel.WebPageNavigating(webViewControlNavigationStartingEventArgs.Uri, webViewControlNavigationStartingEventArgs);
        }

        public DCAWarpDriveAuthenticationViewModel ViewModel
        {
            // Returns null when the DataContext is not a DCAWarpDriveAuthenticationViewModel.
            get => DataContext as DCAWarpDriveAuthenticationViewModel;
        }

        public void SetBrowserUrl(Uri url)
        {
            _wdUrl = url;
            WarpDriveViewer.Navigate(url);
        }

        public string GetBrowserHtml()
        {
            return EvaluateJavaScript(JavascriptInjector.RetrievePageContent);
        }

        /// <summary>
        /// Returns an empty string when the script is blank, when the viewer has been disposed (the
        /// null-conditionals skip the call), or when evaluation throws. Dispatcher.Invoke runs the
        /// script synchronously on the viewer's thread, so the result is assigned before this
        /// method returns.
        /// </summary>
        public string EvaluateJavaScript(string javascript)
        {
            string jaavascriptOutput = string.Empty;

            if (string.IsNullOrWhiteSpace(javascript))
            {
                Log.Warning("Javascript to be evaluated is null or empty");
                return jaavascriptOutput;
            }

            try
            {
                WarpDriveViewer?.Dispatcher?.Invoke(() =>
                {
                    jaavascriptOutput = WarpDriveViewer?.EvaluateJavaScript(javascript);
                });
            }
            catch (System.Exception e)
            {
                Log.Warning($"Tried executing javascript, but threw an exception. Continuing. {e}");
            }

            return jaavascriptOutput;
        }

        public void SetRememberMeOnUi(bool adminEnabled, bool userEnabled)
        {
            // The checkbox appears only when the admin setting allows it. The user's preference is
            // applied only in that case and is otherwise ignored.
            if (adminEnabled)
            {
                RememberMe.Visibility = Visibility.Visible;
                RememberMe.IsChecked = userEnabled;
            }
            else
            {
                RememberMe.Visibility = Visibility.Collapsed;
            }
        }

        private void WarpDriveAuthenticationView_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ViewModel?.SetView(this);
        }

        private async void OnRememberMeClicked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            await ViewModel.SetRememberMeFromUiAsync(checkBox.IsChecked.Value);
        }

        public void SetLegalText(string legalBannerDescription, bool isCoBranded, string legalTextViewer)
        {
            var content = CreateLegalBannerHtmlString(legalBannerDescription, isCoBranded, legalTextViewer);
            LegalTextViewer.NavigateToString(content);
        }

        private static string CreateLegalBannerHtmlString(string content, bool isCoBranded, string legalTextViewer)
        {
            // legalTextViewer is used as a URL prefix for the stylesheet. For example, "base/"
            // yields "base/legalTextStyles.css".
            string styles = string.Format(CultureInfo.InvariantCulture, "{0}legalTextStyles.css", legalTextViewer);
            string bannerAlignmentStyle = isCoBranded ? "BottomAlign" : "TopAlign";
            // Co-branded banners use the BottomAlign class and others use TopAlign. The
            // description is inserted as markup inside the LegalText div.
            string result = string.Format(CultureInfo.InvariantCulture, "<html><head><meta charset='UTF-8'><link href='{0}' rel='stylesheet' type='text/css'></head><body><div class='Main'><div class='{1}'><div class='LegalText'>{2}</div></div></div></div></body></html>", styles, bannerAlignmentStyle, content);
            return result;
        }

        public void SetupJSObject(Action<string> callback)
        {
            _callbackObject = callback;
            // The same callback also receives the banner's NAVIGATE messages through
            // _callbackObject.
            WarpDriveViewer.SetupJsObject(callback);
        }

        public string JsNativeCallFunction => WarpDriveViewer.JsNativeCallFunction;

        public void DeleteCookie(Uri url)
        {
            WarpDriveViewer.DeleteCookies(url);
        }

        public System.Collections.Generic.IEnumerable<Cookie> GetCookies(Uri url)
        {
            return WarpDriveViewer.GetCookies(url);
        }

        private void LegalTextViewer_NavigationStarting(object sender, Microsoft.Toolkit.Win32.UI.Controls.Interop.WinRT.WebViewControlNavigationStartingEventArgs e)
        {
            var url = e?.Uri?.AbsoluteUri;
            // Empty and about:blank URIs are allowed through, so the banner's own content can
            // load.
            if (string.IsNullOrEmpty(url) || url == "about:blank")
            {
                return;
            }

            // Every other banner navigation is cancelled. Its URL is handed to the callback as a
            // NAVIGATE message instead.
            var jsonMessage = JavascriptInjector.BuildJsonMsg(JavascriptInjector.JSCallbackAction.NAVIGATE.ToString(), url);
            _callbackObject?.Invoke(jsonMessage);
            e.Cancel = true;
        }

        private void WarpDriveViewer_NavigationCompleted(object sender, Microsoft.Toolkit.Win32.UI.Controls.Interop.WinRT.WebViewControlNavigationCompletedEventArgs e)
        {
            try
            {
                // Runs only when the completed URI matches the URL passed to SetBrowserUrl,
                // compared case-insensitively, so pages reached through redirects are not
                // injected.
                if (string.Equals(_wdUrl?.AbsoluteUri, e?.Uri?.AbsoluteUri, StringComparison.OrdinalIgnoreCase))
                {
                    // Only the presence of the OverrideSSO value is checked, not its content. If
                    // the value exists, the script is not injected.
                    if (!RegistryWorker.RegistryValueExists(RegistryRealm.HKCU, @"Software\Amazon Web Services. LLC\Amazon WorkSpaces\SSO", "OverrideSSO"))
                    {
                        Log.Debug("Injecting JS to Override SSO");
                        EvaluateJavaScript(_overrideXHROpenJavaScript);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Debug("Unable to inject java script to override sso due to {0}", ex.Message);
            }
        }

        /// <summary>
        /// Unsubscribes the key handler and disposes both web controls. Nulling them makes later
        /// EvaluateJavaScript calls return an empty string.
        /// </summary>
        public void Dispose()
        {
            WarpDriveViewer.PreviewKeyDown -= WarpDriveViewerPreviewKeyDownHandler;
            WarpDriveViewer.Dispose();
            WarpDriveViewer = null;
            LegalTextViewer.Dispose();
            LegalTextViewer = null;
        }
    }
}
