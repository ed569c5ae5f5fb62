/*
 * Fills the health-check dialog. It first sets the region, whether a session is streaming or
 * signed in, and the branding message with the local assets address, then shows the current
 * statuses. After that it subscribes to StatusesChanged and returns the interactor's CheckAsync
 * task, which starts a round or joins the running one. Every later change pushes the round-trip
 * text and the statuses again until the presenter is disposed.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.HealthCheckUseCase
{
    /// <summary>
    /// The health-check dialog: shows the checks' statuses as they come and runs a new round of
    /// checks when the dialog opens.
    /// </summary>
    public class HealthCheckPresenter : PresenterBase<IHealthCheckPresenterOutput>, IHealthCheckPresenterInput
    {
        private const string AssetsFolder = "Assets";

        private readonly IHealthCheckInteractor _healthCheckInteractor;
        private readonly ISettingsInteractor _settingsInteractor;
        private readonly IStateManager _stateManager;
        private readonly ICobrandingInteractor _cobrandingInteractor;

        public HealthCheckPresenter(
            IHealthCheckInteractor healthCheckInteractor,
            ISettingsInteractor settingsInteractor,
            IStateManager stateManager,
            ICobrandingInteractor cobrandingInteractor)
        {
            _healthCheckInteractor = healthCheckInteractor;
            _settingsInteractor = settingsInteractor;
            _stateManager = stateManager;
            _cobrandingInteractor = cobrandingInteractor;
        }

        public override Task BeginUseCase()
        {
            // The view reads the message once, when its browser starts, so everything it shows is
            // set before this method first yields.
            var states = _stateManager.WorkspaceAppStates;
            Output.SetRegion(_settingsInteractor.GetCurrentRegion()?.Name ?? string.Empty);
            Output.SetIsStreaming(states[WorkspaceAppState.InSession]);
            Output.SetIsAuthenticated(states[WorkspaceAppState.Authenticated]);
            // The separator is appended before the Uri is built, so the resulting file URI of the
            // Assets folder ends with '/' as the output expects.
            var cssEndpoint = new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AssetsFolder) + Path.DirectorySeparatorChar).AbsoluteUri;
            Output.SetMessagingAssets(_cobrandingInteractor.GetCachedAssets()?.HealthCheckMessage ?? string.Empty, cssEndpoint);

            // Shows whatever an earlier round left, so the list is filled before the new round
            // reports.
            ShowStatuses();
            // Subscribed before CheckAsync, so the reset and every report of the new round reach
            // the dialog.
            _healthCheckInteractor.StatusesChanged += OnStatusesChanged;
            return _healthCheckInteractor.CheckAsync();
        }

        public override void Dispose()
        {
            // Unsubscribing stops later rounds from calling back into this presenter.
            _healthCheckInteractor.StatusesChanged -= OnStatusesChanged;
            base.Dispose();
        }

        private void OnStatusesChanged(object sender, EventArgs e)
        {
            // Reports arrive on a background thread and can come after disposal has begun.
            if (!IsDisposed)
            {
                ShowStatuses();
            }
        }

        private void ShowStatuses()
        {
            // Set before SetStatuses, because the output shows this value with the statuses set
            // next.
            Output.RoundTripTime = _healthCheckInteractor.RoundTripTime;
            Output.SetStatuses(_healthCheckInteractor.Statuses.ToList());
        }
    }
}
