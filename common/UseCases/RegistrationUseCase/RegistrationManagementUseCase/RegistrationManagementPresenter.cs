/*
 * Each change reads the saved list from the settings interactor, edits the entry Find matches, and
 * writes the whole list back through Save. The output then gets the list as read again after
 * saving. A code that matches no entry is logged, and nothing is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;

namespace WorkSpacesClient.Common.UseCases.RegistrationUseCase.RegistrationManagementUseCase
{
    /// <summary>
    /// Lists the saved registration codes, and renames or deletes one of them; the list is shown
    /// again after every change. Codes are matched without regard to case, as the settings do.
    /// </summary>
    public class RegistrationManagementPresenter : PresenterBase<IRegistrationManagementPresenterOutput>, IRegistrationManagementPersenterInput
    {
        private readonly ISettingsInteractor _settingsInteractor;

        public RegistrationManagementPresenter(ISettingsInteractor settingsInteractor)
        {
            _settingsInteractor = settingsInteractor;
        }

        public override Task BeginUseCase()
        {
            Output.ShowRegistrations(_settingsInteractor.GetRegistrations());
            return Task.CompletedTask;
        }

        public void RenameRegistration(string registrationCode, string description)
        {
            var registrations = _settingsInteractor.GetRegistrations();
            var registration = Find(registrations, registrationCode);
            if (registration == null)
            {
                Log.Warning("No saved registration to rename");
                return;
            }

            // Whitespace-only input clears the description; " Lab A " is stored as "Lab A".
            registration.CustomDescription = string.IsNullOrWhiteSpace(description) ? null : description.Trim();
            Save(registrations);
        }

        public void DeleteRegistration(string registrationCode)
        {
            var registrations = _settingsInteractor.GetRegistrations();
            var registration = Find(registrations, registrationCode);
            if (registration == null)
            {
                Log.Warning("No saved registration to delete");
                return;
            }

            registrations.Remove(registration);
            Save(registrations);
        }

        private static RegistrationPersistenceDto Find(IEnumerable<RegistrationPersistenceDto> registrations, string code)
        {
            // Example: "abc123" finds a saved "ABC123"; the first match wins.
            return registrations.FirstOrDefault(r => string.Equals(r.RegistrationCode, code, StringComparison.OrdinalIgnoreCase));
        }

        private void Save(IList<RegistrationPersistenceDto> registrations)
        {
            _settingsInteractor.SaveRegistrations(registrations);
            // The output is sent the list read back after saving, not the edited copy; with no
            // output the save still happens.
            Output?.ShowRegistrations(_settingsInteractor.GetRegistrations());
        }
    }
}
