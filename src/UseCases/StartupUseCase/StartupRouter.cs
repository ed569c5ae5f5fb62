/*
 * Holds the routes out of application startup and the one-time startup work. Each Navigate method
 * either asks the navigation service to build a screen and, through the configure callback, hands
 * the startup configuration to that screen's presenter, or asks the session factory for a
 * streaming session directly. PerformStartupActions records the region and a start metric, and
 * wires the menu presenter to its interactor and coordinator. It then registers the coordinator
 * with the main window, starts menu rendering, and finally starts the health check.
 */
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Metrics;
using WorkSpacesClient.Common.UseCases.BeginAuthenticatorUseCase;
using WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.Common.UseCases.HealthCheckUseCase;
using WorkSpacesClient.Common.UseCases.HighlanderHomerunUseCase;
using WorkSpacesClient.Common.UseCases.MenuUseCase;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.InSession;
using WorkSpacesClient.Windows.UseCases.BeginAuthenticatorUseCase;
using WorkSpacesClient.Windows.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.Windows.UseCases.HighlanderHomerunUseCase;
using WorkSpacesClient.Windows.UseCases.MenuUseCase;
using WorkSpacesClient.Windows.UseCases.RegistrationUseCase;

namespace WorkSpacesClient.Windows.UseCases.StartupUseCase
{
    public class StartupRouter : IStartupRouter
    {
        private readonly INavigationService _navigationService;
        private readonly IMenuPresenterInput _menuPresenter;
        private readonly MenuInteractor _menuInteractor;
        private readonly IMainWindow _mainWindow;
        private readonly IMenuPresenterOutput _menuCoordinator;
        private readonly ISettingsInteractor _settingsInteractor;
        private readonly IHealthCheckInteractor _healthCheckInteractor;
        private readonly WindowsSessionFactory _windowsSessionFactory;

        public StartupRouter(
            INavigationService navigationService,
            IMenuPresenterInput menuPresenter,
            MenuInteractor menuInteractor,
            IMainWindow mainWindow,
            IMenuPresenterOutput menuCoordinator,
            ISettingsInteractor settingsInteractor,
            IHealthCheckInteractor healthCheckInteractor,
            WindowsSessionFactory windowsSessionFactory)
        {
            _navigationService = navigationService;
            _menuPresenter = menuPresenter;
            _menuInteractor = menuInteractor;
            _menuCoordinator = menuCoordinator;
            _mainWindow = mainWindow;
            _settingsInteractor = settingsInteractor;
            _healthCheckInteractor = healthCheckInteractor;
            _windowsSessionFactory = windowsSessionFactory;
        }

        /// <summary>
        /// The callback sets StartUpConfigDto on the presenter passed to it; when called with no
        /// argument, that presenter receives null.
        /// </summary>
        public void NavigateToRegisterUseCase(StartUpConfigDto dto = null)
        {
            _navigationService.NavigateTo<RegistrationViewModel, RegistrationPresenter, IRegistrationPresenterInput, IRegistrationPresenterOutput>((vc, p) => p.StartUpConfigDto = dto);
        }

        public void NavigateToBeginPreSessionUseCase(StartUpConfigDto dto = null)
        {
            _navigationService.NavigateTo<BeginPreSessionViewModel, BeginPreSessionPresenter, IBeginPreSessionPresenterInput, IBeginPreSessionPresenterOutput>((vc, p) => p.StartUpConfigDto = dto);
        }

        public void NavigateToBeginAuthenticatorUseCase(StartUpConfigDto dto)
        {
            _navigationService.NavigateTo<BeginAuthenticatorViewModel, BeginAuthenticatorPresenter, IBeginAuthenticatorPresenterInput, IBeginAuthenticatorPresenterOutput>((vc, p) => p.StartUpConfigDto = dto);
        }

        /// <summary>
        /// This follows the same pattern, but the presenter's field is startUpConfigDto and the
        /// method takes a HomerunConfig rather than a StartUpConfigDto.
        /// </summary>
        public void NavigateToHighlanderHomerunConnection(HomerunConfig dto)
        {
            _navigationService.NavigateTo<HomerunViewModel, HighlanderHomerunPresenter, IHighlanderHomerunPresenterInput, IHighlanderHomerunPresenterOutput>((vc, p) => p.startUpConfigDto = dto);
        }

        /// <summary>
        /// No screen is navigated to here; the session factory is called without a prepared
        /// resource.
        /// </summary>
        public void NavigateToHighlanderTripleStreaming()
        {
            _windowsSessionFactory.ConstructHighlanderSession();
        }

        public void PerformStartupActions(StartUpConfigDto dto)
        {
            //Save current region to metric client
            var defaultRegion = Regions.DefaultRegion;
            // The null-conditional operator covers a missing settings interactor and the
            // null-coalescing operator covers a null region; in either case the default region is
            // used.
            Metric.Region = _settingsInteractor?.GetCurrentRegion() ?? defaultRegion;

            //Metric start of application.
            if (dto?.IsAuthenticatorProcess == true)
            {
                // Only an explicit true selects the authenticator start metric; a null dto or a
                // false value counts as a normal client start.
                Metric.Emit(Operation.Count, MetricName.WscAuthenticatorStart);
            }
            else
            {                
                Metric.Emit(Operation.Count, MetricName.WscStart);
            }

            ((MenuPresenter)_menuPresenter).SetMenuInteractor(_menuInteractor);
            ((MenuPresenter)_menuPresenter).SetPresenterOutput(_menuCoordinator);

            // This cast and the two above require the concrete MenuCoordinator and MenuPresenter,
            // so any other implementation of those interfaces throws InvalidCastException. By this
            // point the presenter already has its interactor and output, and the window is
            // registered before menu rendering begins.
            _mainWindow.RegisterWindow((MenuCoordinator) _menuCoordinator);

            // begin calling interactor (if there is any)
            _menuPresenter.InitMenuRendering();

            // The health check starts last, after the menu has been wired and rendering has begun.
            _healthCheckInteractor.Start();
        }
    }
}
