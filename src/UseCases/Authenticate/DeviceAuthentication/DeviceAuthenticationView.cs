namespace WorkSpacesClient.Windows.UseCases.Authenticate.DeviceAuthentication
{
    /// <summary>
    /// The constructor the code-behind lacks: without it the XAML never loads.
    /// </summary>
    public partial class DeviceAuthenticationView
    {
        public DeviceAuthenticationView()
        {
            InitializeComponent();
        }
    }
}
