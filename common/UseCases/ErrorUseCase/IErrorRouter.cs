/*
 * The two places the error page can send the user on to.
 */
namespace WorkSpacesClient.Common.UseCases.ErrorUseCase
{
    public interface IErrorRouter
    {
        void NavigateToBeginPreSessionUseCase();

        void NavigateToRegisterUseCase();
    }
}
