using WorkSpacesClient.Windows.UseCases.BaseWorkspaceStatusUseCase;

namespace WorkSpacesClient.Windows.UseCases.PcoipSessionProvisionUseCase
{
    /// <summary>
    /// The status view's layout, which the base constructor loads.
    /// </summary>
    public partial class SessionProvisionView : BaseWorkspaceStatusView
    {
    }
}
