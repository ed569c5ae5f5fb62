using System.Windows.Navigation;
using WorkSpacesClient.Windows.Infrastructure;

namespace WorkSpacesClient.Windows.UseCases.StreamingSetttingsUseCase
{
    /// <summary>
    /// Opens the high-DPI help link in the system browser.
    /// </summary>
    public partial class StreamingSettingsView
    {
        private void HelpLink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            WindowsDevice.ExecuteUrl(e.Uri.ToString());
            e.Handled = true;
        }
    }
}
