using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.ChangeLanguageUseCase
{
    /// <summary>
    /// The language dialog: offers the client's languages and switches to the chosen one.
    /// </summary>
    public class ChangeLanguagePresenter : PresenterBase<IChangeLanguagePresenterOutput>, IChangeLanguagePresenterInput
    {
        private readonly ISettingsInteractor _settingsInteractor;

        public ChangeLanguagePresenter(ISettingsInteractor settingsInteractor)
        {
            _settingsInteractor = settingsInteractor;
        }

        public override Task BeginUseCase()
        {
            Output.Populate(LocalizedStrings.LocalizationManager.CurrentLocale, Language.All);
            return Task.CompletedTask;
        }

        public void SetNewLocale(string locale)
        {
            // An unknown locale switches to English; the locale actually shown is the one saved.
            LocalizedStrings.LocalizationManager.SetLocale(locale);
            _settingsInteractor.SaveLocale(LocalizedStrings.LocalizationManager.CurrentLocale);
            Output.CloseWindow();
        }
    }
}
