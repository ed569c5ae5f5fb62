/*
 * The registration-management dialog's output. It receives only the list of saved codes, which the
 * presenter sends at start and after each rename or delete it carries out.
 */
using System.Collections.Generic;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;

namespace WorkSpacesClient.Common.UseCases.RegistrationUseCase.RegistrationManagementUseCase
{
    public interface IRegistrationManagementPresenterOutput : IPresenterOutputBase
    {
        /// <summary>
        /// The saved codes, the current one first.
        /// </summary>
        void ShowRegistrations(IList<RegistrationPersistenceDto> registrations);
    }
}
