/*
 * Routes the prepare-workspace step to its next screen or session. Most targets go through the
 * navigation service with a view model, a presenter and the presenter's two interfaces. Some of
 * these add a callback that hands data to the new presenter. A PCoIP allocation goes to the
 * session provision screen, while a Highlander resource has the session factory build the session
 * directly.
 */
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.InSession.Highlander;
using WorkSpacesClient.Common.UseCases.Authenticate.Reconnect;
using WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.CommonInteractors;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.PrepareWorkspaceUseCase;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.Common.UseCases.SessionEndedUseCase;
using WorkSpacesClient.Common.UseCases.SessionProvisionUseCase;
using WorkSpacesClient.Common.UseCases.SmartCardPinUseCase;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.Infrastructure.Dialog;
using WorkSpacesClient.Windows.InSession;
using WorkSpacesClient.Windows.UseCases.Authenticate.Reconnect;
using WorkSpacesClient.Windows.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.Windows.UseCases.ErrorUseCase;
using WorkSpacesClient.Windows.UseCases.PcoipSessionProvisionUseCase;
using WorkSpacesClient.Windows.UseCases.RegistrationUseCase;
using WorkSpacesClient.Windows.UseCases.SessionEndedUseCase;
using WorkSpacesClient.Windows.UseCases.SmartCardPinUseCase;
using WorkSpacesClient.Common.Protocol;

namespace WorkSpacesClient.Windows.UseCases.PrepareWorkspaceUseCase
{
    public class PrepareWorkspaceRouter : IPrepareWorkspaceRouter
    {
        private readonly INavigationService _navigationService;
        private readonly WindowsSessionFactory _sessionFactory;
        private readonly DialogService _dialogService;
        private readonly IInstanceSettingsInteractor _instanceSettingsInteractor;
        private readonly IWspGAChecker _wspGAChecker;

        /// <summary>
        /// All five dependencies are stored as given, with no null checks.
        /// </summary>
        public PrepareWorkspaceRouter(INavigationService navigationService, WindowsSessionFactory sessionFactory,
            DialogService dialogService, IInstanceSettingsInteractor instanceSettingsInteractor, IWspGAChecker wspGAChecker)
        {
            _navigationService = navigationService;
            _sessionFactory = sessionFactory;
            _dialogService = dialogService;
            _instanceSettingsInteractor = instanceSettingsInteractor;
            _wspGAChecker = wspGAChecker;
        }


        /// <summary>
        /// Reconnect, pre-session and registration go to the same targets as in the session
        /// provision router, with no setup callback.
        /// </summary>
        public void NavigateToReconnectUseCase() =>
            _navigationService.NavigateTo<ReconnectViewModel, ReconnectPresenter,
                IReconnectPresenterInput, IReconnectPresenterOutput>();

        public void NavigateToBeginPreSessionUseCase() =>
            _navigationService.NavigateTo<BeginPreSessionViewModel, BeginPreSessionPresenter,
                IBeginPreSessionPresenterInput, IBeginPreSessionPresenterOutput>();

        public void NavigateToRegisterUseCase() =>
            _navigationService.NavigateTo<RegistrationViewModel, RegistrationPresenter,
                IRegistrationPresenterInput, IRegistrationPresenterOutput>();


        /// <summary>
        /// The callback passes the allocated resource to the session provision presenter through
        /// Initialise.
        /// </summary>
        public void NavigateToPcoipSessionProvisionUseCase(PcoipAllocatedResource pcoipAllocatedResource) =>
            _navigationService.NavigateTo<SessionProvisionViewModel, SessionProvisionPresenter,
                ISessionProvisionPresenterInput, ISessionProvisionPresenterOutput>(
                (vm, p) => p.Initialise(pcoipAllocatedResource));

        /// <summary>
        /// Skips navigation: the factory builds the Highlander session straight from the prepared
        /// resource.
        /// </summary>
        public void NavigateToHighlanderStreamingUseCase(Common.Entity.PreparedHighlanderResource highlanderResourceResource) =>
            _sessionFactory.ConstructHighlanderSession(highlanderResourceResource);

        /// <summary>
        /// Hands the error context to the new error presenter.
        /// </summary>
        public void NavigateToErrorUseCase(ErrorContextDto context) =>
            _navigationService.NavigateTo<ErrorViewModel, ErrorPresenter,
                IErrorPresenterInput, IErrorPresenterOutput>((vm, p) => p.SetErrorContext(context));

        /// <summary>
        /// The disconnect reason is fixed to ConnectionClosed here.
        /// </summary>
        public void NavigateToSessionEndedUseCase() =>
            _navigationService.NavigateTo<SessionEndedViewModel, SessionEndedPresenter,
                ISessionEndedPresenterInput, ISessionEndedPresenterOutput>(
                (vm, p) => p.SetDisconnectReason(DisconnectReason.ConnectionClosed));

        /// <summary>
        /// Passes the broker's allocation response to the smart card PIN presenter.
        /// </summary>
        public void NavigateToSmartCardPinUseCase(BrokerAllocateResourceResponseDto brokerAllocateResource) =>
            _navigationService.NavigateTo<SmartCardPinViewModel, SmartCardPinPresenter,
                ISmartCardPinPresenterInput, ISmartCardPinPresenterOutput>((vm, p) => p.SetAllocatedResource(brokerAllocateResource));

    }
}
