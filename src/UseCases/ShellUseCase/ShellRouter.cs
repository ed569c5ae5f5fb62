/*
 * Sends the shell to the registration screen through the navigation service.
 */
using System.Windows;
using WorkSpacesClient.Common.UseCases.ShellUseCase;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.UseCases.RegistrationUseCase;
using WindowsViewModel = WorkSpacesClient.Windows.UseCases.ShellUseCase.ShellViewModel;
using RegistrationPresenter = WorkSpacesClient.Common.UseCases.RegistrationUseCase.RegistrationPresenter;
using IRegistrationPresenterInput = WorkSpacesClient.Common.UseCases.RegistrationUseCase.IRegistrationPresenterInput;
using IRegistrationPresenterOutput = WorkSpacesClient.Common.UseCases.RegistrationUseCase.IRegistrationPresenterOutput;

namespace WorkSpacesClient.Windows.UseCases.ShellUseCase
{
    public class ShellRouter : IShellRouter
    {
        private readonly INavigationService _navigationService;
        public ShellRouter(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        /// <summary>
        /// This is the only route this router offers, and its four type arguments go straight to
        /// the navigation service.
        /// </summary>
        public void NavigateToRegisterUseCase()
        {
            _navigationService.NavigateTo<RegistrationViewModel, RegistrationPresenter, IRegistrationPresenterInput, IRegistrationPresenterOutput>();
        }
    }
}
