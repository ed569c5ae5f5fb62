/*
 * The rebuild dialog's view calls Rebuild to send the rebuild request.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.RebuildPresenter
{
    public interface IRebuildPresenterInput : IPresenterInputBase
    {
        void Rebuild();
    }
}
