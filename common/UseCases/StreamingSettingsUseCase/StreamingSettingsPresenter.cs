using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.StreamingSettingsUseCase
{
    /// <summary>
    /// The streaming-settings dialog: shows the saved settings and the high-DPI help link, and
    /// saves the changed settings.
    /// </summary>
    public class StreamingSettingsPresenter : PresenterBase<IStreamingSettingsPresenterOutput>, IStreamingSettingsPresenterInput
    {
        public const string HighDpiHelpUrl = "https://cloud-desktop.example/help/high-dpi-mode/";

        private readonly ISettingsInteractor _settingsInteractor;

        public StreamingSettingsPresenter(ISettingsInteractor settingsInteractor)
        {
            _settingsInteractor = settingsInteractor;
        }

        public override Task BeginUseCase()
        {
            Output.ShowCurrentSettings(_settingsInteractor.StreamingSettings);
            Output.SetHelpUrl(HighDpiHelpUrl);
            return Task.CompletedTask;
        }

        public Task SaveSettings(StreamingSettings settings)
        {
            // The settings file is written off the calling (UI) thread.
            return Task.Run(() => _settingsInteractor.SaveStreamingSettings(settings));
        }
    }
}
