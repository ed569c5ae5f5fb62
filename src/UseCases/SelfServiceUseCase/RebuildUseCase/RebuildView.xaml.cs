/*
 * Code-behind for a WPF user control; the constructor builds the XAML-declared elements and adds
 * no further logic.
 */
using System.Windows.Controls;

namespace WorkSpacesClient.Windows.UseCases.SelfServiceUseCase.RebuildUseCase
{
    /// <summary>
    /// Interaction logic for RebuildView.xaml
    /// </summary>
    public partial class RebuildView : UserControl
    {
        public RebuildView()
        {
            InitializeComponent();
        }
    }
}
