/*
 * WPF user control whose code-behind only routes hyperlink clicks out of the control to the device
 * helper.
 */
using System.Windows.Controls;
using System.Windows.Navigation;
using WorkSpacesClient.Windows.Infrastructure;

namespace WorkSpacesClient.Windows.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
    /// <summary>
    /// IncreaseVolumeSizeView.xaml 的交互逻辑
    /// </summary>
    public partial class IncreaseVolumeSizeView : UserControl
    {
        public IncreaseVolumeSizeView()
        {
            InitializeComponent();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Passes the full link target as text to WindowsDevice.ExecuteUrl.
            WindowsDevice.ExecuteUrl(e.Uri.ToString());
            // Marks the routed event handled so handlers further up the tree skip it.
            e.Handled = true;
        }
    }
}
