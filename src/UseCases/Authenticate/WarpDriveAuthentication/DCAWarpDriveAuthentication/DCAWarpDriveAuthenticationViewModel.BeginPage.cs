namespace WorkSpacesClient.Windows.UseCases.Authenticate.WarpDriveAuthentication.DCAWarpDriveAuthentication
{
    public partial class DCAWarpDriveAuthenticationViewModel
    {
        /// <summary>
        /// Loads the sign-in page once both the view and the login address are known; called when
        /// either arrives.
        /// </summary>
        private void BeginPage()
        {
            if (_view != null && _loginUri != null)
            {
                _view.SetBrowserUrl(_loginUri);
            }
        }
    }
}
