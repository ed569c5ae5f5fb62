/*
 * The streaming-settings dialog's view: it shows the current settings and the help link's address.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.StreamingSettingsUseCase
{
    public interface IStreamingSettingsPresenterOutput : IPresenterOutputBase
    {
        void ShowCurrentSettings(StreamingSettings settings);

        void SetHelpUrl(string url);
    }
}
