/*
 * Status view model for workspace preparation whose cancel button asks the presenter to cancel the
 * operation.
 */
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase;
using WorkSpacesClient.Common.UseCases.PrepareWorkspaceUseCase;
using WorkSpacesClient.Common.UseCases.SessionProvisionUseCase;
using WorkSpacesClient.Windows.UI;
using WorkSpacesClient.Windows.UseCases.BaseWorkspaceStatusUseCase;

namespace WorkSpacesClient.Windows.UseCases.PrepareWorkspaceUseCase
{
    public class PrepareWorkspaceViewModel : BaseWorkspaceStatusViewModel<IPrepareWorkspacePresenterInput>, IPrepareWorkspacePresenterOutput
    {
        public override void SetCancelButton()
        {
            base.SetCancelButton();
            // Because of the null-conditional call, a cancel click before a presenter is attached
            // does nothing.
            CancelCommand = new RelayCommand(() =>
            {
                Presenter?.CancelOperation();
            });
        }
    }
}
