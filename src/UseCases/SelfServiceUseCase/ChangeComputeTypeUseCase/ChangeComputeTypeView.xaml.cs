/*
 * Code-behind for a WPF user control that adds no behaviour beyond its XAML.
 */
using System.Windows.Controls;

namespace WorkSpacesClient.Windows.UseCases.SelfServiceUseCase.ChangeComputeTypeUseCase
{
    /// <summary>
    /// ChangeComputeTypeView.xaml 的交互逻辑
    /// </summary>
    public partial class ChangeComputeTypeView : UserControl
    {
        public ChangeComputeTypeView()
        {
            // Builds the XAML-declared elements; they are unusable until this runs.
            InitializeComponent();
        }
    }
}
