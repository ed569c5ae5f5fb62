/*
 * Code-behind for a WPF user control whose only logic is building the element tree defined in its
 * XAML.
 */
using System.Windows.Controls;

namespace WorkSpacesClient.Windows.UseCases.SelfServiceUseCase.RebootUseCase
{
    /// <summary>
    /// Interaction logic for RebootView.xaml
    /// </summary>
    public partial class RebootView : UserControl
    {
        public RebootView()
        {
            InitializeComponent();
        }
    }
}
