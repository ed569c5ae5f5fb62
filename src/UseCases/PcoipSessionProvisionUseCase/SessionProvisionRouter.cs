/*
 * Routes session provisioning to its next screen. Each navigation names a view model, its
 * presenter and the presenter's input and output interfaces for the navigation service. Some
 * navigations add a callback that hands data to the new presenter. Streaming skips navigation and
 * has the session factory build a PCoIP session from the prepared resource.
 */
using WorkSpacesClient.Common.UseCases.Authenticate.Reconnect;
using WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.Common.UseCases.CommonCompositionRoot;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.Common.UseCases.SessionEndedUseCase;
using WorkSpacesClient.Common.UseCases.SessionProvisionUseCase;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.InSession;
using WorkSpacesClient.Windows.UseCases.Authenticate.Reconnect;
using WorkSpacesClient.Windows.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.Windows.UseCases.ErrorUseCase;
using WorkSpacesClient.Windows.UseCases.RegistrationUseCase;
using WorkSpacesClient.Windows.UseCases.SessionEndedUseCase;
using WorkSpacesClient.Common.Protocol;

namespace WorkSpacesClient.Windows.UseCases.PcoipSessionProvisionUseCase
{
    public class SessionProvisionRouter : ISessionProvisionRouter
    {
        private readonly INavigationService _navigationService;
        private readonly WindowsSessionFactory _sessionFactory;

        /// <summary>
        /// Both dependencies are stored as given, with no null checks.
        /// </summary>
        public SessionProvisionRouter(INavigationService navigationService, WindowsSessionFactory sessionFactory)
        {
            _navigationService = navigationService;
            _sessionFactory = sessionFactory;
        }

        public void NavigateToReconnectUseCase()
        {
            // No setup callback is passed, so the presenter gets no extra data.
            _navigationService.NavigateTo<ReconnectViewModel, ReconnectPresenter,
                IReconnectPresenterInput, IReconnectPresenterOutput>();
        }

        public void NavigateToBeginPreSessionUseCase()
        {
            _navigationService.NavigateTo<BeginPreSessionViewModel, BeginPreSessionPresenter,
                IBeginPreSessionPresenterInput, IBeginPreSessionPresenterOutput>();
        }

        public void NavigateToRegisterUseCase()
        {
            _navigationService.NavigateTo<RegistrationViewModel, RegistrationPresenter,
                IRegistrationPresenterInput, IRegistrationPresenterOutput>();
        }
        public void NavigateToStreamingUseCase(Common.Entity.PreparedResource resource)
        {
            _sessionFactory.ConstructPcoipSession(resource);
        }

        public void NavigateToErrorUseCase(ErrorContextDto context)
        {
            // The callback hands the error context to the new error presenter.
            _navigationService.NavigateTo<ErrorViewModel, ErrorPresenter,
                IErrorPresenterInput, IErrorPresenterOutput>((vm, p) => p.SetErrorContext(context));
        }

        public void NavigateToSessionEndedUseCase()
        {
            // The disconnect reason is fixed to ConnectionClosed here, whatever ended the session.
            _navigationService.NavigateTo<SessionEndedViewModel, SessionEndedPresenter,
                ISessionEndedPresenterInput, ISessionEndedPresenterOutput>(
                (vm, p) => p.SetDisconnectReason(DisconnectReason.ConnectionClosed));
        }
    }
}
