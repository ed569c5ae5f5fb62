/*
 * Shows a page in a hosted WebBrowser control, which this control owns and releases on Dispose.
 */
using System;
using System.Windows.Controls;

namespace WorkSpacesClient.Windows.UseCases.AboutWorkspacesUseCase.CreditsViewerUseCase
{
    /// <summary>
    /// Shows the credits page in the system's web browser control.
    /// </summary>
    public class CreditViewer : ContentControl, ICreditViewer
    {
        private readonly WebBrowser _browser = new WebBrowser();

        public CreditViewer()
        {
            Content = _browser;
        }

        public void LoadPage(string creditUrl)
        {
            // The text must be an absolute address, or the Uri constructor throws before any
            // navigation starts.
            _browser.Navigate(new Uri(creditUrl));
        }

        public void Dispose()
        {
            _browser.Dispose();
        }
    }
}
