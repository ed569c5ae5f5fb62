/*
 * Shows a health-check message as HTML in an embedded browser text viewer and opens links the user
 * clicks in it. The constructor turns off JavaScript, registers a hyperlink callback that only
 * records the clicked URL, and waits for the viewer's first browser-initialization change before
 * rendering. The loading-state handler then launches a recorded link through the shell, but only
 * if it is an absolute http, https or mailto URI, and clears it either way. When the data context
 * changes, the view hands itself to the view model through SetView.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CefSharp;
using WorkSpacesClient.Windows.UI.WebControl;
using System.Diagnostics;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using static System.FormattableString;

namespace WorkSpacesClient.Windows.UseCases.HealthCheckUseCase
{
    /// <summary>
    /// Interaction logic for HealthCheckPopupItem.xaml
    /// </summary>
    public partial class HealthCheckPopupItem : IHealthCheckPopUpItem, IDisposable
    {
        /// <summary>
        /// Null when DataContext is not a HealthCheckViewModel; SetMessagingText reads it without a
        /// check, so the data context must be set before the text is rendered.
        /// </summary>
        private HealthCheckViewModel ViewModel => DataContext as HealthCheckViewModel;
        /// <summary>
        /// The pending link: the hyperlink callback writes it, and the loading-state handler reads
        /// it and clears it.
        /// </summary>
        private string _messagingTextLink;
        public HealthCheckPopupItem()
        {
            InitializeComponent();
            TextViewer.EnableJavaScript = false;
            // The callback only stores the URL; opening it is left to
            // MessagingTextViewer_LoadingStateChanged.
            TextViewer.SetTextViewerHyperLinkCallback((string url) =>
            {
                _messagingTextLink = url;
            }, "messagingTxtStyles.css");
            // The variable is assigned null first so the delegate can refer to itself and
            // unsubscribe, which makes SetMessagingText run on the first initialization change
            // only.
            DependencyPropertyChangedEventHandler webBrowserInitHandler = null;
            webBrowserInitHandler = delegate
            {
                SetMessagingText();
                TextViewer.IsBrowserInitializedChanged -= webBrowserInitHandler;
            };
            TextViewer.IsBrowserInitializedChanged += webBrowserInitHandler;
        }

        public void hideGridPanels()
        {
            // IsStreaming is read from the type, not from this instance's view model; when it is
            // false the panels are left as they are. Dispatcher.Invoke lets the method be called
            // from a non-UI thread.
            if (HealthCheckViewModel.IsStreaming)
            {
                Dispatcher.Invoke(() =>
                {
                    InternetGridPanel.Visibility = Visibility.Collapsed;
                    TcpGridPanel.Visibility = Visibility.Collapsed;
                    UDPGridPanel.Visibility = Visibility.Collapsed;
                    RoundTripGridPanel.Visibility = Visibility.Collapsed;
                    WorkSpacesGridPanel.Visibility = Visibility.Collapsed;
                });
            }
        }

        private void MessagingTextViewer_LoadingStateChanged(object sender, LoadingStateChangedEventArgs e)
        {
            // A loading change with no pending link needs no action.
            if (string.IsNullOrEmpty(_messagingTextLink))
                return;

            // A relative path, or a URI with another scheme such as file, is discarded without
            // being launched.
            if (!IsBrowsableLink(_messagingTextLink))
            {
                _messagingTextLink = null;
                return;
            }

            Process.Start(new ProcessStartInfo
            {
                FileName = _messagingTextLink,
                UseShellExecute = true
            });

            // Cleared so a later loading change does not open the same link again.
            _messagingTextLink = null;
        }

        internal static bool IsBrowsableLink(string url)
        {
            // The Absolute kind makes TryCreate return false for relative strings, and Uri.Scheme
            // comes back lowercase, so an uppercase "HTTPS" scheme still matches.
            return Uri.TryCreate(url, UriKind.Absolute, out var uri)
                && (uri.Scheme == Uri.UriSchemeHttp
                    || uri.Scheme == Uri.UriSchemeHttps
                    || uri.Scheme == Uri.UriSchemeMailto);
        }

        public void HealthCheckPopUpView_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ViewModel?.SetView(this);
        }

        void IDisposable.Dispose()
        {
            TextViewer.Dispose();
            // With the field cleared, this instance cannot render text again after disposal.
            TextViewer = null;
        }

        public void SetMessagingText()
        {
            var messagingDescription = ViewModel.MessagingDescription;

            // An empty description only hides the panel; the HTML below is still built and loaded,
            // with an empty text div.
            if (string.IsNullOrEmpty(messagingDescription))
            {
                MessagePanel.Visibility = Visibility.Collapsed;
            }
            else
            {
                MessagePanel.Visibility = Visibility.Visible;
            }

            var endpoint = ViewModel.TextViewerEndpoint;
            // The endpoint is joined directly to the file name, so it must end with a separator:
            // an endpoint ending in "/" yields ".../messagingTxtStyles.css".
            var cssUrl = Invariant($"{endpoint}messagingTxtStyles.css");
            const string mainDivClass = "BottomAlign";
            // {0} is the stylesheet URL, {1} and {2} are CSS classes, and {3} is the description,
            // inserted as raw markup. The context menu is suppressed and the text is made
            // unselectable.
            var html = string.Format(CultureInfo.InvariantCulture,
                @"<html>" +
                @"<head>" +
                @"<meta charset='UTF-8'>" +
                @"<link href='{0}' rel='stylesheet' type='text/css'>" +
                @"</head>" +
                @"<body oncontextmenu=""return false"">" +
                @"<div class='Main'>" +
                @"<div class='{1}'>" +
                @"<div class='{2}' style='user-select:none;-webkit-user-select:none;'>{3}</div>" +
                @"</div>" +
                @"</div>" +
                @"</div>" +
                @"</body>" +
                @"</html>", cssUrl, mainDivClass, "MessagingText", messagingDescription);
            TextViewer.LoadHtml(html, false);
        }
    }
}
