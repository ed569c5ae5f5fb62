/*
 * Declares nothing beyond IPresenterOutputBase for the confirmation page's view.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
    public interface IConfirmationPagePresenterOutput : IPresenterOutputBase
    {
    }
}
