/*
 * Error display that every self-service dialog's view provides, with or without retry.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase
{
    public interface ISelfServicePresenterOutput : IPresenterOutputBase
    {
        void ShowErrorWithoutRetry(string localizedMessage);

        void ShowErrorWithRetry(string localizedMessage);
    }
}
