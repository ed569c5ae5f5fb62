/*
 * Code-behind for a WPF user control; its constructor only builds the element tree declared in the
 * matching XAML file.
 */
using System.Windows;
using System.Windows.Controls;

namespace WorkSpacesClient.Windows.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
    /// <summary>
    /// Interaction logic for ConfirmationPageView.xaml
    /// </summary>
    public partial class ConfirmationPageView : UserControl
    {
        public ConfirmationPageView()
        {
            InitializeComponent();
        }
    }
}
