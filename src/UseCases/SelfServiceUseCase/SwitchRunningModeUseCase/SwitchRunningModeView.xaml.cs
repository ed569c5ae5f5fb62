/*
 * Code-behind for a WPF user control that builds its XAML-declared layout and handles hyperlink
 * clicks by opening the target address through WindowsDevice.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using WorkSpacesClient.Windows.Infrastructure;
namespace WorkSpacesClient.Windows.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase
{
    /// <summary>
    /// Interaction logic for SwitchRunningModeView.xaml
    /// </summary>
    public partial class SwitchRunningModeView : UserControl
    {
        public SwitchRunningModeView()
        {
            InitializeComponent();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            WindowsDevice.ExecuteUrl(e.Uri.ToString());
            // Marking the event handled stops it from routing further up the element tree.
            e.Handled = true;
        }
    }
}
