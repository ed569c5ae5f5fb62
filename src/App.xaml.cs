using System;
using System.Threading.Tasks;
using System.Windows;
using Autofac;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Common.UseCases.ShellUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;
using WorkSpacesClient.Windows.ipc;
using WorkSpacesClient.Windows.UI.Injection;
using WorkSpacesClient.Windows.UseCases.ShellUseCase;
using WorkSpacesClient.Windows.WindowManager;

namespace WorkSpacesClient.Windows
{
    /// <summary>
    /// Starts the client, and the sign-in helper process and the single sign-on callback too (the
    /// command line tells them apart): the main window exists before the start-up use case runs,
    /// since that registers it with the menu and shows the first page in it.
    /// </summary>
    public partial class App : Application
    {
        private IContainer _container;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            DispatcherUnhandledException += (sender, args) => Log.Error($"Unhandled exception: {args.Exception}");
            if (CliGateway.TryReadSsoCallback(e.Args, out var ssoState, out var ssoCode))
            {
                _ = HandOverSsoResultAsync(ssoState, ssoCode);
                return;
            }

            _container = ContainerConfig.Build();
            LocalizedStrings.LocalizationManager.SetLocale(_container.Resolve<ISettingsInteractor>().Locale);

            var mainWindow = (MainWindow)_container.Resolve<IMainWindow>();
            var shellViewModel = _container.Resolve<ShellViewModel>();
            var shellPresenter = _container.Resolve<ShellPresenter>();
            shellViewModel.Presenter = shellPresenter;
            shellPresenter.SetPresenterOutput(shellViewModel);
            mainWindow.DataContext = shellViewModel;
            MainWindow = mainWindow;
            mainWindow.Show();

            // Session windows are redrawn whenever the client comes back to the front.
            var windowManager = _container.Resolve<IWpfWindowManager>();
            Activated += (sender, args) => windowManager.HandleWindowActivated();

            _container.Resolve<StartupPresenter>().BeginUseCase(e.Args);
            if (_container.Resolve<CliGateway>().StartUpConfig is AuthProcessConfig)
            {
                _ = TakeMainWindowPlaceAsync(mainWindow);
            }
        }

        /// <summary>
        /// The sign-in helper opens where the main process's window stands, then tells the main
        /// process to hide its window while the helper's is up.
        /// </summary>
        private async Task TakeMainWindowPlaceAsync(Window window)
        {
            try
            {
                var client = _container.Resolve<AuthDelegatorClient>();
                var config = await client.ReceiveAppConfigAsync().ConfigureAwait(true);
                window.Left = config.Left;
                window.Top = config.Top;
                if (config.State == ipc.model.WindowZLayerState.Minimized)
                {
                    window.WindowState = WindowState.Minimized;
                }

                await client.SendUiReadyMessageAsync().ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                Log.Warning($"The main process's window could not be followed: {ex.Message}");
            }
        }

        /// <summary>
        /// The single sign-on callback hands its result to the waiting client and ends, showing no
        /// window.
        /// </summary>
        private async Task HandOverSsoResultAsync(string state, string code)
        {
            await SSOAuthenticationClient.SendAsync(state, code).ConfigureAwait(true);
            Shutdown();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            _container?.Dispose();
            base.OnExit(e);
        }
    }
}
