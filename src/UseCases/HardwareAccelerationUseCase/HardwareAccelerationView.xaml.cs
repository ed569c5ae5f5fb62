/*
 * WPF user control whose visual content comes entirely from its paired XAML markup.
 */
namespace WorkSpacesClient.Windows.UseCases.HardwareAccelerationUseCase
{
    using System.Windows.Controls;

    public partial class HardwareAccelerationView : UserControl
    {
        public HardwareAccelerationView()
        {
            // Loads the XAML content; without this call the control stays empty.
            this.InitializeComponent();
        }
    }
}
