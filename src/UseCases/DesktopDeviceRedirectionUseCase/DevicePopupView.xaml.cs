using System.Windows.Controls;

namespace WorkSpacesClient.Windows.UseCases.DesktopDeviceRedirectionUseCase
{
    /// <summary>
    /// Interaction logic for DevicePopupView.xaml
    /// </summary>
    public partial class DevicePopupView : UserControl
    {
        /// <summary>
        /// Default constructor lets XAML create the popup.
        /// </summary>
        public DevicePopupView()
        {
            // Builds the tree from the XAML file; call before touching named elements.
            InitializeComponent();
        }
    }
}
