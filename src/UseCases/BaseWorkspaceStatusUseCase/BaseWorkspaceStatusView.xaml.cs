/*
 * WPF user control whose constructor only loads the visual tree defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace WorkSpacesClient.Windows.UseCases.BaseWorkspaceStatusUseCase
{
    public partial class BaseWorkspaceStatusView : UserControl
    {
        public BaseWorkspaceStatusView()
        {
            InitializeComponent();
        }
    }
}
