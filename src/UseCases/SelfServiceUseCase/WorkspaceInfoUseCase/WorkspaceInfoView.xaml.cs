using System.Windows.Controls;

namespace WorkSpacesClient.Windows.UseCases.SelfServiceUseCase.WorkspaceInfoUseCase
{
    /// <summary>
    ///     Interaction logic for WorkspaceInfoView.xaml
    /// </summary>
    public partial class WorkspaceInfoView : UserControl
    {
        /// <summary>
        /// Loads the layout from WorkspaceInfoView.xaml; keep this call first.
        /// </summary>
        public WorkspaceInfoView()
        {
            InitializeComponent();
        }
    }
}
