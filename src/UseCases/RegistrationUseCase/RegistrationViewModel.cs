/*
 * This view model backs a registration screen: it holds the saved registration codes, the selected
 * code, the text the user typed, and the strings and visibilities the view binds to. The presenter
 * fills it through SetRegistrationList, SetWsAssets and the two ShowError methods. User actions go
 * back through RegisterCommand, DropDownClosedCommand and RegisterWithRegCodeAsync, each ending in
 * Presenter.SubmitRegistration. A private state field and the input text together decide whether
 * the register command may run, and the selected code and the input text decide the register
 * button's caption.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.Services.Metrics;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.UI;
using WindowsViewModelBase = WorkSpacesClient.Windows.Infrastructure.WindowsViewModelBase<
        WorkSpacesClient.Common.UseCases.RegistrationUseCase.IRegistrationPresenterInput>;

namespace WorkSpacesClient.Windows.UseCases.RegistrationUseCase
{
    public class RegistrationViewModel : WindowsViewModelBase, IRegistrationPresenterOutput
    {
        private ObservableCollection<RegistrationCodeDescriptor> _registrationData;

        private RegistrationCodeDescriptor _selectedItem;
        private string _logoPath;
        private string _errorText;
        private string _registerButtonText;
        private string _introText;
        private Visibility _aliasIntroTextVisibility;
        private Visibility _errorTextVisibility;
        private string _registrationInputText;
        private Visibility _placeHolderVisibility;

        /// <summary>
        /// Started blocks RegisterCommand through _isRegisterButtonEnabled; ShowErrorWithRetry and
        /// the end of OnRegisterClicked move it out of Started.
        /// </summary>
        private RegistrationState registrationState = RegistrationState.NotStarted;

        public RegistrationViewModel()
        {
            // Assigned through the property so its setter runs once at start-up: the error stays
            // hidden and the placeholder becomes visible. The setter calls Equals on the new
            // value, so it must never be null.
            RegistrationInputText = string.Empty;
            // The predicate reads _isRegisterButtonEnabled each time, so it uses the current text
            // and state.
            RegisterCommand = new RelayCommand(OnRegisterClicked, () => _isRegisterButtonEnabled);
            DropDownClosedCommand = new RelayCommand(OnDropDownClosed);
            RegisterButtonText = LocalizedStrings.REGISTER_BUTTON_TEXT_REGISTER;
            ErrorTextVisibility = Visibility.Hidden;
        }

        public ObservableCollection<RegistrationCodeDescriptor> RegistrationData
        {
            get { return _registrationData; }
            set
            {
                Set(() => RegistrationData, ref _registrationData, value);
                // A null or empty list leaves SelectedItem as it was.
                if (value != null && value.Any())
                {
                    SelectedItem = value.First();
                }
            }
        }

        public RegistrationCodeDescriptor SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                Set(() => SelectedItem, ref _selectedItem, value);
                ErrorTextVisibility = Visibility.Hidden;
                // Indexes _registrationData[0], so a non-null selection needs a non-empty list.
                // Codes are compared by RegCode: with a list [A, B], selecting A gives the
                // CONTINUE caption and selecting B gives REGISTER. The error is hidden on every
                // assignment, even when the value does not change.
                if (value != null && value.RegCode.Equals(_registrationData[0].RegCode))
                {
                    RegisterButtonText = LocalizedStrings.REGISTER_BUTTON_TEXT_CONTINUE;
                }
                else
                {
                    RegisterButtonText = LocalizedStrings.REGISTER_BUTTON_TEXT_REGISTER;
                }
            }
        }

        public string LogoPath
        {
            get { return _logoPath; }
            set { Set(() => LogoPath, ref _logoPath, value); }
        }

        public string ErrorText
        {
            get { return _errorText; }
            set { Set(() => ErrorText, ref _errorText, value); }
        }

        public string RegisterButtonText
        {
            get { return _registerButtonText; }
            set { Set(() => RegisterButtonText, ref _registerButtonText, value); }
        }

        public string IntroText
        {
            get { return _introText ; }

            set { Set(() => IntroText, ref _introText , value); }
        }

        public Visibility AliasIntroTextVisibility
        {
            get { return _aliasIntroTextVisibility; }
            set { Set(() => AliasIntroTextVisibility, ref _aliasIntroTextVisibility, value); }
        }

        public Visibility ErrorTextVisibility
        {
            get { return _errorTextVisibility; }
            set { Set(() => ErrorTextVisibility, ref _errorTextVisibility, value); }
        }

        public string RegistrationInputText
        {
            get { return _registrationInputText; }
            set 
            {
                // Only a real change of text hides the error and resets the caption to REGISTER.
                if (!value.Equals(_registrationInputText))
                {
                    ErrorTextVisibility = Visibility.Hidden;
                    RegisterButtonText = LocalizedStrings.REGISTER_BUTTON_TEXT_REGISTER;
                }
                Set(() => RegistrationInputText, ref _registrationInputText, value);
                if (string.IsNullOrEmpty(value))
                {
                    PlaceHolderVisibility = Visibility.Visible;
                }
                else
                {
                    PlaceHolderVisibility = Visibility.Collapsed;
                }
            }
        }

        public Visibility PlaceHolderVisibility
        {
            get { return _placeHolderVisibility; }
            set { Set(() => PlaceHolderVisibility, ref _placeHolderVisibility, value); }
        }

        public void SetRegistrationList(IEnumerable<WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase.RegistrationPersistenceDto> RegistrationCodes)
        {
            // Hidden by default, so an empty or single-entry list never shows the alias intro.
            AliasIntroTextVisibility = Visibility.Hidden;

            // Setting RegistrationData also selects the first entry, through its setter.
            RegistrationData = new ObservableCollection<RegistrationCodeDescriptor>(RegistrationCodes.Select(r => new RegistrationCodeDescriptor
            {
                Description = r.CustomRegistrationData(),
                RegCode = r.RegistrationCode
            }));

            // Two or more codes show the alias intro only when none has a CustomDescription. Three
            // codes with empty descriptions give Visible; if one has a description, it gives
            // Hidden.
            if (RegistrationCodes.Count() >= 2)
            {
                AliasIntroTextVisibility = RegistrationCodes.Any(rc => !string.IsNullOrEmpty(rc.CustomDescription)) ?
                                            Visibility.Hidden : Visibility.Visible;
            }

            ChangeStringAccordingToRegList();
        }

        public ICommand RegisterCommand { get; private set; }

        /// <summary>
        /// False for an input of only spaces, such as "   ", and false while a submission is
        /// Started.
        /// </summary>
        private bool _isRegisterButtonEnabled => !string.IsNullOrWhiteSpace(_registrationInputText) && registrationState != RegistrationState.Started;

        public ICommand DropDownClosedCommand { get; private set; }

        /// <summary>
        /// Leaves registrationState as it is, unlike ShowErrorWithRetry.
        /// </summary>
        public void ShowErrorWithoutRetry(string localizedMessage)
        {

            ErrorText = localizedMessage;
            ErrorTextVisibility = Visibility.Visible;
        }

        public void ShowErrorWithRetry(string localizedMessage)
        {
            // Puts the state back to NotStarted so the register command can run again.
            registrationState = RegistrationState.NotStarted;
            ErrorText = localizedMessage;
            ErrorTextVisibility = Visibility.Visible;

        }

        public void RefreshRegistrationList()
        {
            Presenter.PopulateRegistrationCodeList();
        }

        /// <summary>
        /// Runs as async void from the command, so the try/catch here is the only place a
        /// submission exception is handled.
        /// </summary>
        private async void OnRegisterClicked()
        {
            var isRegCodeSelected = false;
            registrationState = RegistrationState.Started;
            
            try
            {
                // An exact ordinal match between the typed text and the selected item's
                // Description submits that item's RegCode; any other text is submitted as typed.
                // Description must be non-null whenever an item is selected.
                if (SelectedItem != null && SelectedItem.Description.Equals(RegistrationInputText, StringComparison.Ordinal))
                {
                    isRegCodeSelected = true;
                    await Presenter.SubmitRegistration(SelectedItem.RegCode);
                }
                else
                {
                    await Presenter.SubmitRegistration(RegistrationInputText);
                }
            }
            catch (Exception exception)
            {
                // The exception is logged and not rethrown, so execution goes on to the metric
                // below.
                Log.Error("Error while submitting RegCode " + exception.Message);
                registrationState = RegistrationState.NotStarted;
            }

            // Reached after success and after a caught exception alike, so a metric of 1 (saved
            // code chosen) or 0 (typed text) is always emitted.
            registrationState = RegistrationState.Completed;
            if (isRegCodeSelected)
            {
                Metric.Emit(Operation.Registration, MetricName.IsRegCodeSelected, 1);
            }
            else
            {
                Metric.Emit(Operation.Registration, MetricName.IsRegCodeSelected, 0);
            }
        }
        private void OnDropDownClosed()
        {
            // Copies the chosen description into the input, so a following register click matches
            // at the check in OnRegisterClicked and submits the RegCode. A null selection clears
            // the input.
            RegistrationInputText = SelectedItem?.Description ?? string.Empty;
        }

        public async Task RegisterWithRegCodeAsync(string regCode)
        {
            // Submits the given code directly. It skips registrationState and the selected-item
            // matching; the text is set only so the field shows the code.
            RegistrationInputText = regCode;
            await Presenter.SubmitRegistration(regCode).ConfigureAwait(false);
        }

        public void SetWsAssets(Common.UseCases.CoBrandingUseCase.PlatformWsAssetsDto assets)
        {
            // Only the branded logo path is taken from the assets.
            LogoPath = assets.WorkSpaceBrandedUrlFullPath;
        }

        private void ChangeStringAccordingToRegList()
        {
            // Needs RegistrationData to be set. Two or more entries give the existing-code intro;
            // fewer give the default intro.
            IntroText = RegistrationData.Count() >= 2 ? LocalizedStrings.REGISTRATION_PAGE_EXISTING_REG_CODE_INTRO_MSG :
                                                        LocalizedStrings.REGISTRATION_PAGE_INTRO_MSG;
        }

        public void LanguageChanged(object sender, EventArgs args)
        {
            ChangeStringAccordingToRegList();
            // Captions are resolved when they are assigned, so they are recomputed here in the new
            // language. The Any() check keeps [0] from being read on an empty list.
            RegisterButtonText = SelectedItem != null && _registrationData.Any() && SelectedItem.RegCode.Equals(_registrationData[0].RegCode) ?
            LocalizedStrings.REGISTER_BUTTON_TEXT_CONTINUE :
            LocalizedStrings.REGISTER_BUTTON_TEXT_REGISTER;
            // Asks the presenter to fill the code list again.
            RefreshRegistrationList();
        }

        private enum RegistrationState
        {
            NotStarted,
            Started,
            Completed
        }
    }
}
