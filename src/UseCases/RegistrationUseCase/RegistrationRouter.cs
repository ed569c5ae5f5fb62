/*
 * Moves the user on from registration to the pre-session screen through the injected navigation
 * service. The startup configuration is carried across to that screen's presenter.
 */
using WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.InSession;
using WorkSpacesClient.Windows.UseCases.BeginPreSessionUseCase;

namespace WorkSpacesClient.Windows.UseCases.RegistrationUseCase
{
    /// <summary>
    /// Router implementation.
    /// </summary>
    public class RegistrationRouter : IRegistrationRouter
    {
        #region Private Members

        private readonly INavigationService _navigationService;
        private readonly WindowsSessionFactory _sessionFactory;

        #endregion

        #region Constructor

        public RegistrationRouter(
            INavigationService navigationService,
            WindowsSessionFactory sessionFactory)
        {
            _navigationService = navigationService;
            _sessionFactory = sessionFactory;
        }

        #endregion

        #region IRegistrationRouter members
        public void NavigateToBeginPresessionUseCase(bool newSession, StartUpConfigDto startUpConfigDto)
        {
            // The callback receives the view model and presenter of the target screen. Only the
            // presenter is configured here: it gets startUpConfigDto as its StartUpConfigDto.
            _navigationService.NavigateTo<BeginPreSessionViewModel, BeginPreSessionPresenter, IBeginPreSessionPresenterInput, IBeginPreSessionPresenterOutput>(
                (vm, p) =>
                {
                    p.StartUpConfigDto = startUpConfigDto;
                });
        }

        #endregion
    }
}
