using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.RebuildPresenter
{
    /// <summary>
    /// Rebuilds the desktop once the user confirms, then closes the dialog.
    /// </summary>
    public class RebuildPresenter : PresenterBase<IRebuildPresenterOutput>, IRebuildPresenterInput
    {
        private readonly SelfServiceInteractor _interactor;

        public RebuildPresenter(SelfServiceInteractor interactor)
        {
            _interactor = interactor;
        }

        public async void Rebuild()
        {
            var error = await SelfServiceInteractor.RunAsync(
                () => _interactor.PerformAsync(new ResourceActionRequest { Action = ResourceAction.Rebuild }));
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
