using System;
using System.Collections.Generic;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;

namespace WorkSpacesClient.Common.UseCases.RegistrationUseCase
{
    public interface IRegistrationPresenterOutput : IPresenterOutputBase
    {
        /// <summary>
        /// The saved registrations, the current one first.
        /// </summary>
        void SetRegistrationList(IEnumerable<RegistrationPersistenceDto> registrationCodes);

        /// <summary>
        /// An error that trying the same code again will not mend.
        /// </summary>
        void ShowErrorWithoutRetry(string localizedMessage);

        /// <summary>
        /// An error that may pass when the same code is tried again.
        /// </summary>
        void ShowErrorWithRetry(string localizedMessage);

        void SetWsAssets(PlatformWsAssetsDto assets);

        /// <summary>
        /// Called when the user-interface language changes.
        /// </summary>
        void LanguageChanged(object sender, EventArgs args);
    }
}
