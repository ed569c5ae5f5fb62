using System.Windows.Controls;

namespace WorkSpacesClient.Windows.UseCases.Authenticate.DeviceAuthentication
{
    public partial class DeviceAuthenticationView : UserControl
    {
    }
}
