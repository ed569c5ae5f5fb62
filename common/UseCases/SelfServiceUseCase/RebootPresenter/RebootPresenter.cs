using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.RebootPresenter
{
    /// <summary>
    /// Restarts the desktop once the user confirms, then closes the dialog.
    /// </summary>
    public class RebootPresenter : SelfServicePresenterBase<IRebootPresenterOutput>, IRebootPresenterInput
    {
        public RebootPresenter(SelfServiceInteractor interactor) : base(interactor)
        {
        }

        public async void Reboot()
        {
            if (await PerformAsync(new ResourceActionRequest { Action = ResourceAction.Reboot }))
            {
                Output.Close();
            }
        }
    }
}
