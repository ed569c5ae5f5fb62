/*
 * Dialog state for managing saved registration codes. The presenter fills the list, and selecting
 * an entry loads its description into an edit box. Rename and delete act on the selected entry and
 * are enabled only while one is selected.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase.RegistrationManagementUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;
using WorkSpacesClient.Windows.Infrastructure.Dialog;
using WorkSpacesClient.Windows.UI;

namespace WorkSpacesClient.Windows.UseCases.RegistrationManagementUseCase
{
    /// <summary>
    /// Lists the saved registration codes; the selected one can be given a description or deleted.
    /// </summary>
    public class RegistrationManagementViewModel : DialogViewModelBase<IRegistrationManagementPersenterInput>, IRegistrationManagementPresenterOutput
    {
        private RegistrationPersistenceDto _selectedRegistration;
        private string _description;

        public RegistrationManagementViewModel()
        {
            // Rename sends the selected code with the edit box's current text. Both checks are
            // asked again whenever WPF re-queries commands, which switches them on and off with
            // the selection.
            RenameCommand = new RelayCommand(() => Presenter.RenameRegistration(SelectedRegistration.RegistrationCode, Description), () => SelectedRegistration != null);
            DeleteCommand = new RelayCommand(() => Presenter.DeleteRegistration(SelectedRegistration.RegistrationCode), () => SelectedRegistration != null);
        }

        public override string DialogTitle => LocalizedStrings.MENU_MANAGE_REGISTRATIONS;

        public ObservableCollection<RegistrationPersistenceDto> Registrations { get; } = new ObservableCollection<RegistrationPersistenceDto>();

        /// <summary>
        /// Selecting a registration puts its description into the edit box.
        /// </summary>
        public RegistrationPersistenceDto SelectedRegistration
        {
            get => _selectedRegistration;
            set
            {
                Set(() => SelectedRegistration, ref _selectedRegistration, value);
                // Runs on every assignment, so clearing the selection also empties the edit box
                // and any unsaved text is replaced.
                Description = value?.CustomDescription;
            }
        }

        public string Description
        {
            get => _description;
            set => Set(() => Description, ref _description, value);
        }

        public ICommand RenameCommand { get; }

        public ICommand DeleteCommand { get; }

        /// <summary>
        /// Keeps the selected code selected while it is still in the list.
        /// </summary>
        public void ShowRegistrations(IList<RegistrationPersistenceDto> registrations)
        {
            // The code is captured before Clear, since the old object may not be in the new list.
            var selectedCode = SelectedRegistration?.RegistrationCode;
            Registrations.Clear();
            foreach (var registration in registrations)
            {
                Registrations.Add(registration);
            }

            // The match is by code, not by object: if "ABC" was selected and the new list holds
            // "ABC", that new entry becomes selected and its description is reloaded. If the code
            // is gone, the selection and the description become null.
            SelectedRegistration = Registrations.FirstOrDefault(r => r.RegistrationCode == selectedCode);
        }
    }
}
