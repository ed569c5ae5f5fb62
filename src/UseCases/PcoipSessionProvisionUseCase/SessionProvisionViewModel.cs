/*
 * Status view model for session provisioning whose cancel button asks the presenter to cancel the
 * running operation.
 */
using System.Windows;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase;
using WorkSpacesClient.Common.UseCases.SessionProvisionUseCase;
using WorkSpacesClient.Windows.UI;
using WorkSpacesClient.Windows.UseCases.BaseWorkspaceStatusUseCase;

namespace WorkSpacesClient.Windows.UseCases.PcoipSessionProvisionUseCase
{
    public class SessionProvisionViewModel : BaseWorkspaceStatusViewModel<ISessionProvisionPresenterInput>, ISessionProvisionPresenterOutput
    {
        public override void SetCancelButton()
        {
            base.SetCancelButton();
            // Set after the base call, so it replaces whatever CancelCommand the base call left.
            CancelCommand = new RelayCommand(() =>
            {
                Presenter.CancelOperation();
            });
        }
    }
}
