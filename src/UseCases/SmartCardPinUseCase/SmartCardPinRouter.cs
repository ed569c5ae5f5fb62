/*
 * Turns the presenter's routing decisions after PIN entry into actions: either a screen change
 * back to registration, or the creation of a streaming session that carries the entered PIN.
 */
using System.Security;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.Common.UseCases.SmartCardPinUseCase;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.InSession;
using WorkSpacesClient.Windows.UseCases.RegistrationUseCase;

namespace WorkSpacesClient.Windows.UseCases.SmartCardPinUseCase
{
    /// <summary>
    /// Routes from the smart-card PIN screen back to registration, or on to the streaming session.
    /// </summary>
    public class SmartCardPinRouter : ISmartCardPinRouter
    {
        private readonly INavigationService _navigationService;
        private readonly WindowsSessionFactory _sessionFactory;

        public SmartCardPinRouter(INavigationService navigationService, WindowsSessionFactory sessionFactory)
        {
            _navigationService = navigationService;
            _sessionFactory = sessionFactory;
        }

        public void NavigateToRegisterUsecase()
        {
            _navigationService.NavigateTo<RegistrationViewModel, RegistrationPresenter, IRegistrationPresenterInput, IRegistrationPresenterOutput>();
        }

        /// <summary>
        /// The broker's allocation is first converted to a prepared resource and the PIN is
        /// attached to it. Only then is the resource handed to the session factory, so the session
        /// is built with the PIN already in place.
        /// </summary>
        public void NavigateToStreamingUseCase(BrokerAllocateResourceResponseDto allocatedResource, SecureString pin)
        {
            var resource = allocatedResource.ToPreparedHighlanderResource();
            resource.SmartCardPin = pin;
            _sessionFactory.ConstructHighlanderSession(resource);
        }
    }
}
