using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
    /// <summary>
    /// Presenter of the confirmation page; the router fills the page before it opens, so there is
    /// nothing left for it to do.
    /// </summary>
    public class ConfirmationPagePresenter : PresenterBase<IConfirmationPagePresenterOutput>, IConfirmationPagePresenterInput
    {
    }
}
