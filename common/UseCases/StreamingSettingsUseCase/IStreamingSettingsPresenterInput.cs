using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.StreamingSettingsUseCase
{
    public interface IStreamingSettingsPresenterInput : IPresenterInputBase
    {
        /// <summary>
        /// Saves the settings; they apply from the next streaming session.
        /// </summary>
        Task SaveSettings(StreamingSettings settings);
    }
}
