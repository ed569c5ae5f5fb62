using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.ErrorUseCase
{
    /// <summary>
    /// The error page's actions.
    /// </summary>
    public interface IErrorPresenterInput : IPresenterInputBase
    {
        void Retry();

        void ChangeRegistrationCode();
    }
}
