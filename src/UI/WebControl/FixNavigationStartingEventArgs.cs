using System;

namespace WorkSpacesClient.Windows.UI.WebControl
{
    /// <summary>
    /// A navigation about to start in the web view; setting Cancel stops it.
    /// </summary>
    public class FixNavigationStartingEventArgs : EventArgs
    {
        public FixNavigationStartingEventArgs(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; }

        public bool Cancel { get; set; }
    }
}
