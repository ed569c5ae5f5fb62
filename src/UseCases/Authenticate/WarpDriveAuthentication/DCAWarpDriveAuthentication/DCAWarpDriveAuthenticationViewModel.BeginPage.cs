namespace WorkSpacesClient.Windows.UseCases.Authenticate.WarpDriveAuthentication.DCAWarpDriveAuthentication
{
    public partial class DCAWarpDriveAuthenticationViewModel
    {
        /// <summary>
        /// Loads the sign-in page once both the view and the login address are known, with page
        /// messages going to the presenter; called when either arrives, and again on a retry, which
        /// takes the error page away.
        /// </summary>
        private void BeginPage()
        {
            if (_view != null && _loginUri != null)
            {
                ShowErrorPage = false;
                _view.SetupJSObject(message => Presenter?.ReceiveJsMessage(message));
                _view.SetBrowserUrl(_loginUri);
            }
        }
    }
}
