/*
 * Sends the pre-session flow on to its next screen. Registration and error routes go through the
 * navigation service, which takes the view model, the presenter and the presenter's input and
 * output interfaces as type arguments. The authentication route instead hands the methods and
 * startup config to the authenticate manager, which chooses where to go.
 */
using System.Collections.Generic;
using WorkSpacesClient.Common.UseCases.Authenticate;
using WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.UseCases.ErrorUseCase;
using WorkSpacesClient.Windows.UseCases.RegistrationUseCase;

namespace WorkSpacesClient.Windows.UseCases.BeginPreSessionUseCase
{
  public class BeginPreSessionRouter : IBeginPreSessionRouter
  {
    private readonly INavigationService _navigationService;
    private readonly IAuthenticateManager _authManager;

    public BeginPreSessionRouter(INavigationService navigationService, IAuthenticateManager authManager)
    {
      _navigationService = navigationService;
      _authManager = authManager;
    }

    public void NavigateToRegisterUseCase()
    {
      _navigationService.NavigateTo<RegistrationViewModel, Common.UseCases.RegistrationUseCase.RegistrationPresenter, Common.UseCases.RegistrationUseCase.IRegistrationPresenterInput, Common.UseCases.RegistrationUseCase.IRegistrationPresenterOutput>();
    }

    /// <summary>
    /// Nothing is navigated here; the methods and config are passed to the manager unchanged.
    /// </summary>
    public void NavigateToAuthenticationUseCase(IEnumerable<BaseAuthenticationMethod> methods, StartUpConfigDto startUpConfigDto)
    {
      _authManager.ProceedTo(methods, startUpConfigDto);
    }

    public void NavigateToErrorUseCase(ErrorContextDto context)
    {
      // The lambda captures the context and sets it on the presenter that navigation creates; the
      // view model argument is ignored.
      _navigationService.NavigateTo<ErrorViewModel, Common.UseCases.ErrorUseCase.ErrorPresenter, Common.UseCases.ErrorUseCase.IErrorPresenterInput, Common.UseCases.ErrorUseCase.IErrorPresenterOutput>(
        (vm, p) => p.SetErrorContext(context));
    }
  }
}
