using System.Windows.Controls;

namespace WorkSpacesClient.Windows.UseCases.DesktopDeviceRedirectionUseCase
{
    /// <summary>
    /// Interaction logic for DevicePopupItem.xaml
    /// </summary>
    public partial class DevicePopupItem : UserControl
    {
        /// <summary>
        /// Default constructor is required so XAML can instantiate this entry.
        /// </summary>
        public DevicePopupItem()
        {
            // Loads the generated markup; must run before any child element is accessed.
            InitializeComponent();
        }
    }
}
