/*
 * Routes the homerun use case onward. The registration and error screens open through the
 * navigation service, and streaming is started by asking the session factory to build a Highlander
 * session. The router keeps no state beyond its two injected services.
 */
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.HighlanderHomerunUseCase;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.InSession;
using WorkSpacesClient.Windows.UseCases.ErrorUseCase;
using WorkSpacesClient.Windows.UseCases.RegistrationUseCase;

namespace WorkSpacesClient.Windows.UseCases.HighlanderHomerunUseCase
{
    public class HighlanderHomerunRouter : IHighlanderHomerunRouter
    {
        private readonly INavigationService _navigationService;
        private readonly WindowsSessionFactory _windowsSessionFactory;

        public HighlanderHomerunRouter(INavigationService navigationService, WindowsSessionFactory windowsSessionFactory)
        {
            _navigationService = navigationService;
            _windowsSessionFactory = windowsSessionFactory;
        }

        public void NavigateToRegisterUseCase()
        {
            _navigationService.NavigateTo<RegistrationViewModel, RegistrationPresenter, IRegistrationPresenterInput, IRegistrationPresenterOutput>();
        }

        public void NavigateToHighlanderStreamingUseCase(PreparedHighlanderResource highlanderResourceResource)
        {
            // Builds the session from a prepared resource; the overload below builds it from a
            // resource summary.
            _windowsSessionFactory.ConstructHighlanderSession(highlanderResourceResource);
        }

        public void NavigateToHighlanderStreaming(HighlanderResourceSummary highlanderResourceSummary)
        {
            _windowsSessionFactory.ConstructHighlanderSession(highlanderResourceSummary);
        }

        public void NavigateToErrorUseCase(ErrorContextDto context)
        {
            // The callback receives the created view model and presenter, and gives the presenter
            // the error context to show.
            _navigationService.NavigateTo<ErrorViewModel, ErrorPresenter, IErrorPresenterInput, IErrorPresenterOutput>((vm, p) =>
            {
                p.SetErrorContext(context);
            });
        }
    }
}
