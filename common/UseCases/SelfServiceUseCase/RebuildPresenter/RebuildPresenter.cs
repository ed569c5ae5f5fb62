/*
 * Sends one Rebuild request for the signed-in user's desktop, with the workspace id filled in by
 * the interactor. On success the dialog closes. On failure the base class shows the error and the
 * dialog stays open.
 */
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.RebuildPresenter
{
    /// <summary>
    /// Rebuilds the desktop once the user confirms, then closes the dialog.
    /// </summary>
    public class RebuildPresenter : SelfServicePresenterBase<IRebuildPresenterOutput>, IRebuildPresenterInput
    {
        public RebuildPresenter(SelfServiceInteractor interactor) : base(interactor)
        {
        }

        public async void Rebuild()
        {
            if (await PerformAsync(new ResourceActionRequest { Action = ResourceAction.Rebuild }))
            {
                Output.Close();
            }
        }
    }
}
