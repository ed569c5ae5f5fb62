using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.RebootPresenter
{
    /// <summary>
    /// Restarts the desktop once the user confirms, then closes the dialog.
    /// </summary>
    public class RebootPresenter : PresenterBase<IRebootPresenterOutput>, IRebootPresenterInput
    {
        private readonly SelfServiceInteractor _interactor;

        public RebootPresenter(SelfServiceInteractor interactor)
        {
            _interactor = interactor;
        }

        public async void Reboot()
        {
            var error = await SelfServiceInteractor.RunAsync(
                () => _interactor.PerformAsync(new ResourceActionRequest { Action = ResourceAction.Reboot }));
            if (IsDisposed)
            {
                return;
            }

            if (error == null)
            {
                Output.Close();
            }
            else
            {
                Output.ShowErrorWithoutRetry(error);
            }
        }
    }
}
