using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.ErrorUseCase
{
    public interface IErrorPresenterOutput : IPresenterOutputBase
    {
        /// <summary>
        /// Shows the message, with the retry button and the change-registration link where offered.
        /// </summary>
        void ShowError(string message, bool canRetry, bool canChangeRegistration);
    }
}
