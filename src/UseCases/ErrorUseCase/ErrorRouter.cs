/*
 * Takes the error page to its next step by asking the navigation service for a page. That page is
 * named by its view model, its presenter and the presenter's input and output interfaces.
 */
using WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.Windows.UseCases.RegistrationUseCase;

namespace WorkSpacesClient.Windows.UseCases.ErrorUseCase
{
    /// <summary>
    /// Routes from the error page: retry starts the sign-in again, or the registration page opens.
    /// </summary>
    public class ErrorRouter : IErrorRouter
    {
        private readonly INavigationService _navigationService;

        public ErrorRouter(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        /// <summary>
        /// Retry leads to the begin pre-session page.
        /// </summary>
        public void NavigateToBeginPreSessionUseCase() =>
            _navigationService.NavigateTo<BeginPreSessionViewModel, BeginPreSessionPresenter,
                IBeginPreSessionPresenterInput, IBeginPreSessionPresenterOutput>();

        /// <summary>
        /// Changing the registration leads to the registration page.
        /// </summary>
        public void NavigateToRegisterUseCase() =>
            _navigationService.NavigateTo<RegistrationViewModel, RegistrationPresenter,
                IRegistrationPresenterInput, IRegistrationPresenterOutput>();
    }
}
