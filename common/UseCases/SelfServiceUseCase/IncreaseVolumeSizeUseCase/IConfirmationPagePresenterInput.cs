using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
    /// <summary>
    /// The confirmation page only shows what the router gives it and closes.
    /// </summary>
    public interface IConfirmationPagePresenterInput : IPresenterInputBase
    {
    }
}
