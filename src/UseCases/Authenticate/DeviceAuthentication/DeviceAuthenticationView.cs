namespace WorkSpacesClient.Windows.UseCases.Authenticate.DeviceAuthentication
{
    /// <summary>
    /// Loads the view's XAML.
    /// </summary>
    public partial class DeviceAuthenticationView
    {
        public DeviceAuthenticationView()
        {
            InitializeComponent();
        }
    }
}
