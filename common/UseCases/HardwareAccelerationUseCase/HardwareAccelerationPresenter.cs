/*
 * Backs the hardware-acceleration dialog. It hands the view the saved setting and a help address
 * when the use case begins, and writes the user's choice back through the settings interactor.
 */
using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.HardwareAccelerationUseCase
{
    /// <summary>
    /// The hardware-acceleration dialog: shows the saved choice and saves the new one.
    /// </summary>
    public class HardwareAccelerationPresenter : PresenterBase<IHardwareAccelerationPresenterOutput>, IHardwareAccelerationPresenterInput
    {
        /// <summary>
        /// The help page address that is passed to the view along with the saved choice.
        /// </summary>
        public const string HelpUrl = "https://cloud-desktop.example/help/hardware-acceleration/";

        private readonly ISettingsInteractor _settingsInteractor;

        public HardwareAccelerationPresenter(ISettingsInteractor settingsInteractor)
        {
            _settingsInteractor = settingsInteractor;
        }

        public override Task BeginUseCase()
        {
            // Reads the saved setting each time the use case begins, so the dialog opens with the
            // current value.
            Output.SetData(_settingsInteractor.IsHardwareAccelerationEnabled, HelpUrl);
            return Task.CompletedTask;
        }

        public void SetData(bool isHwAccEnabled)
        {
            // Saves as soon as the view reports a choice.
            _settingsInteractor.SaveHardwareAcceleration(isHwAccEnabled);
        }
    }
}
