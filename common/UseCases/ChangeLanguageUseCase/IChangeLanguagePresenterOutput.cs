using System.Collections.Generic;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Services.Localization;

namespace WorkSpacesClient.Common.UseCases.ChangeLanguageUseCase
{
    /// <summary>
    /// The language dialog's view. The presenter fills it once at start, and closes it after the
    /// chosen locale is applied and saved.
    /// </summary>
    public interface IChangeLanguagePresenterOutput : IPresenterOutputBase
    {
        void Populate(string currentLocale, IEnumerable<Language> languages);

        void CloseWindow();
    }
}
