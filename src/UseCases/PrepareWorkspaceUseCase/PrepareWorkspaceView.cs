using WorkSpacesClient.Windows.UseCases.BaseWorkspaceStatusUseCase;

namespace WorkSpacesClient.Windows.UseCases.PrepareWorkspaceUseCase
{
    /// <summary>
    /// The status view's layout, which the base constructor loads.
    /// </summary>
    public partial class PrepareWorkspaceView : BaseWorkspaceStatusView
    {
    }
}
