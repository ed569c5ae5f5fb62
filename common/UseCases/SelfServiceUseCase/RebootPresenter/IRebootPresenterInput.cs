/*
 * The reboot dialog's view calls Reboot to send the restart request.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.RebootPresenter
{
    public interface IRebootPresenterInput : IPresenterInputBase
    {
        void Reboot();
    }
}
