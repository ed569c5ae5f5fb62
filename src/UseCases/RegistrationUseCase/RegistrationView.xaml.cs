/*
 * Code-behind for a WPF user control whose only logic is loading the layout declared in its XAML.
 */
using System.Windows.Controls;

namespace WorkSpacesClient.Windows.UseCases.RegistrationUseCase
{
    /// <summary>
    /// RegistrationView.xaml 的交互逻辑
    /// </summary>
    public partial class RegistrationView : UserControl
    {
        public RegistrationView()
        {
            InitializeComponent();
        }
    }
}
