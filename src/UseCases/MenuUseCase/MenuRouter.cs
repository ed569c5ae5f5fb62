/*
 * Carries out each menu choice. Most methods emit a navigation metric and then act: registration
 * replaces the current screen through the navigation service, feedback launches a URL, and the
 * rest open dialogs through the dialog service. Dialogs given isModalDialog: false open
 * non-modally, and the others use the service's default. Quitting asks the window manager whether
 * exit is safe. If it is not, the router subscribes to state changes and shuts the application
 * down on the main thread once the closing state is set.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.Services.Metrics;
using WorkSpacesClient.Common.UseCases.AboutWorkspaceUseCase;
using WorkSpacesClient.Common.UseCases.ChangeLanguageUseCase;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Common.UseCases.DesktopDeviceRedirectionUseCase;
using WorkSpacesClient.Common.UseCases.HardwareAccelerationUseCase;
using WorkSpacesClient.Common.UseCases.HealthCheckUseCase;
using WorkSpacesClient.Common.UseCases.MenuUseCase;
using WorkSpacesClient.Common.UseCases.ProxyUseCase;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase.RegistrationManagementUseCase;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.ChangeComputeTypeUseCase;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.RebootPresenter;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.RebuildPresenter;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.WorkspaceInfoUseCase;
using WorkSpacesClient.Common.UseCases.SendFeedbackUseCase;
using WorkSpacesClient.Common.UseCases.StreamingSettingsUseCase;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.Infrastructure.Dialog;
using WorkSpacesClient.Windows.UseCases.AboutWorkspacesUseCase;
using WorkSpacesClient.Windows.UseCases.ChangeLanguageUseCase;
using WorkSpacesClient.Windows.UseCases.DesktopDeviceRedirectionUseCase;
using WorkSpacesClient.Windows.UseCases.HardwareAccelerationUseCase;
using WorkSpacesClient.Windows.UseCases.HealthCheckUseCase;
using WorkSpacesClient.Windows.UseCases.ProxyUseCase;
using WorkSpacesClient.Windows.UseCases.RegistrationManagementUseCase;
using WorkSpacesClient.Windows.UseCases.RegistrationUseCase;
using WorkSpacesClient.Windows.UseCases.SelfServiceUseCase.ChangeComputeTypeUseCase;
using WorkSpacesClient.Windows.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase;
using WorkSpacesClient.Windows.UseCases.SelfServiceUseCase.RebootUseCase;
using WorkSpacesClient.Windows.UseCases.SelfServiceUseCase.RebuildUseCase;
using WorkSpacesClient.Windows.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase;
using WorkSpacesClient.Windows.UseCases.SelfServiceUseCase.WorkspaceInfoUseCase;
using WorkSpacesClient.Windows.UseCases.StreamingSetttingsUseCase;

namespace WorkSpacesClient.Windows.UseCases.MenuUseCase
{
    public class MenuRouter : IMenuRouter
    {
        private readonly INavigationService _navigationService;
        private readonly DialogService _dialogService;
        private readonly SendFeedbackInteractor _sendFeedback;
        /// <summary>
        /// May be null: QuitWorkspace then treats exit as safe, because its null-conditional call
        /// falls back to true.
        /// </summary>
        private readonly IWindowManager _windowManager;
        private readonly ICobrandingInteractor _cobrandingInteractor;
        private readonly IStateManager _stateManager;

        /// <summary>
        /// Only silences the analyzer's warning about the number of constructor dependencies.
        /// </summary>
        [SuppressMessage("ReSharper", "TooManyDependencies", Justification = "Multiple dependencies are required to display dialogs")]
        public MenuRouter(INavigationService navigationService,
            DialogService dialogService,
            SendFeedbackInteractor sendFeedback,
            IWindowManager windowManager,
            IStateManager stateManager,
            ICobrandingInteractor cobrandingInteractor
            )
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            _sendFeedback = sendFeedback;
            _windowManager = windowManager;
            _stateManager = stateManager;
            _cobrandingInteractor = cobrandingInteractor;
        }

        public void NavigateToRegisterUseCase()
        {
            // The metric is emitted before navigating, so it is recorded even if navigation
            // throws.
            Metric.Emit(Operation.Navigate, MetricName.MenuOptionPairToOtherIdp);
            _navigationService.NavigateTo<RegistrationViewModel, RegistrationPresenter, IRegistrationPresenterInput, IRegistrationPresenterOutput>();
        }

        public void NavigateToProxySettingsUseCase()
        {
            Metric.Emit(Operation.Navigate, MetricName.MenuOptionChangeProxy);
            // Non-modal, so the rest of the client stays usable while the dialog is open.
            _dialogService.ShowDialog<ProxyViewModel, ProxyPresenter, IProxyPresenterInput, IProxyPresenterOutput>(isModalDialog: false);
        }

        public void NavigateToHardwareAccelerationUseCase()
        {
            Metric.Emit(Operation.Navigate, MetricName.MenuOptionHardwareAcceleration);
            _dialogService.ShowDialog<HardwareAccelerationViewModel, HardwareAccelerationPresenter, IHardwareAccelerationPresenterInput, IHardwareAccelerationPresenterOutput>(isModalDialog: false);
        }

        public void NavigateToChangeLanguageUseCase()
        {
            Metric.Emit(Operation.Navigate, MetricName.MenuOptionChangeLanguage);
            _dialogService.ShowDialog<ChangeLanguageViewModel, ChangeLanguagePresenter, IChangeLanguagePresenterInput, IChangeLanguagePresenterOutput>(isModalDialog: false);
        }

        public void SendFeedback()
        {
            Metric.Emit(Operation.Navigate, MetricName.MenuOptionsSendFeedback);
            // Missing cached assets give null here, so both that case and a blank or whitespace
            // SupportLinkUrl (for example "  ") fall through to the email launch string.
            var url = _cobrandingInteractor.GetCachedAssets()?.SupportLinkUrl;
            if (!string.IsNullOrWhiteSpace(url))
            {
                WindowsDevice.ExecuteUrl(url);
            }
            else
            {
                WindowsDevice.ExecuteUrl(_sendFeedback.GetEmailLaunchString());
            }
        }

        public void ShowRegistrationManagementDialog()
        {
            Metric.Emit(Operation.Navigate, MetricName.MenuOptionRegistrationsManagement);
            // No isModalDialog argument is passed, so the dialog service's default modality
            // applies, as for the other dialogs below that omit it.
            _dialogService.ShowDialog<RegistrationManagementViewModel, RegistrationManagementPresenter, IRegistrationManagementPersenterInput, IRegistrationManagementPresenterOutput>();
        }

        public void NavigateToSwitchRunningModeUseCase()
        {
            Metric.Emit(Operation.Navigate, MetricName.MenuOptionSwitchRunningMode);
            _dialogService.ShowDialog<SwitchRunningModeViewModel, SwitchRunningModePresenter, ISwitchRunningModePresenterInput, ISwitchRunningModePresenterOutput>();
        }

        public void NavigateToIncreaseVolumeSizeUseCase()
        {
            Metric.Emit(Operation.Navigate, MetricName.MenuOptionIncreaseVolumeSizes);
            _dialogService.ShowDialog<IncreaseVolumeSizeViewModel, IncreaseVolumeSizePresenter, IIncreaseVolumeSizePresenterInput, IIncreaseVolumeSizePresenterOutput>();
        }

        public void NavigateToDeviceRedirectionUseCase(ActionContext actionContext)
        {
            Metric.Emit(Operation.Navigate, MetricName.MenuOptionDeviceRedirection);
            _dialogService.ShowDialog<DevicePopupViewModel, DesktopDeviceRedirectionPresenter, IDesktopDeviceRedirectionPresenterInput, IDesktopDeviceRedirectionPresenterOutput>(isModalDialog: false);
        }

        public void ShowAboutWorkspaceDialog()
        {
            Metric.Emit(Operation.Navigate, MetricName.MenuOptionAboutWorkspaces);
            _dialogService.ShowDialog<AboutWorkspacesViewModel, AboutWorkspacePresenter, IAboutWorkspacePresenterInput, IAboutWorkspacePresenterOutput>(isModalDialog: false);
        }

        public void ShowChangeComputeTypeDialog()
        {
            Metric.Emit(Operation.Navigate, MetricName.MenuOptionConfigurationChanged);
            _dialogService.ShowDialog<ChangeComputeTypeViewModel, ChangeComputeTypePresenter, IChangeComputeTypePresenterInput, IChangeComputeTypePresenterOutput>();
        }

        public void QuitWorkspace()
        {
            // Emits no metric. Exit() returning false means shutdown must wait, and a null window
            // manager counts as safe.
            var isSafeToExit = _windowManager?.Exit() ?? true;
            if (isSafeToExit)
            {
                Log.Debug("Safe to exit app");
                Application.Current.Shutdown();
                // Returning here keeps the deferred handler below from being subscribed.
                return;
            }

            Log.Debug("Not safe to exist app now. App will exit later");
            // The handler runs on every state change. It shuts down only when the change being
            // applied is Closing and CurrentStates reports Closing as true; a Closing update that
            // leaves the flag false is ignored.
            _stateManager.StateChanged += (sender, args) =>
            {
                if (args.UpdatingState == WorkspaceAppState.Closing && args.CurrentStates[WorkspaceAppState.Closing])
                {
                    //invoke on main thread as Shutting down is not async
                     _windowManager.ExecuteOnMainThread(() =>
                    {
                        Log.Debug("Exiting app");
                        Application.Current.Shutdown();
                    });
                }
            };
        }

        public void NavigateToHealthCheckUseCase()
        {
            Metric.Emit(Operation.Navigate, MetricName.MenuOptionHealthCheck);
            // The health-check popup is non-modal, like the proxy, language and about dialogs.
            _dialogService.ShowDialog<HealthCheckViewModel, HealthCheckPresenter, IHealthCheckPresenterInput, IHealthCheckPresenterOutput>(isModalDialog: false);
        }

        public void NavigateToRebootUseCase()
        {
            Metric.Emit(Operation.Navigate, MetricName.MenuOptionReboot);
            // Reboot and rebuild use the default modality, unlike the informational dialogs.
            _dialogService.ShowDialog<RebootViewModel, RebootPresenter, IRebootPresenterInput, IRebootPresenterOutput>();
        }

        public void NavigateToRebuildUseCase()
        {
            Metric.Emit(Operation.Navigate, MetricName.MenuOptionRebuild);
            _dialogService.ShowDialog<RebuildViewModel, RebuildPresenter, IRebuildPresenterInput, IRebuildPresenterOutput>();
        }

        public void NavigateToWorkspaceInfoUseCase()
        {
            Metric.Emit(Operation.Navigate, MetricName.MenuOptionWorkspaceInfo);
            // Workspace info opens non-modally.
            _dialogService.ShowDialog<WorkspaceInfoViewModel, WorkspaceInfoPresenter, IWorkspaceInfoPresenterInput, IWorkspaceInfoPresenterOutput>(isModalDialog: false);
        }

        public void NavigateToStreamingSettingsUseCase()
        {
            Metric.Emit(Operation.Navigate, MetricName.MenuOptionStreamingSettings);
            // Streaming settings use the default modality.
            _dialogService.ShowDialog<StreamingSettingsViewModel, StreamingSettingsPresenter, IStreamingSettingsPresenterInput, IStreamingSettingsPresenterOutput>();
        }
    }
}
