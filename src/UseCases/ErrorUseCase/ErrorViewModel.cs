/*
 * Holds what the error page binds to: the message, the two offer flags and two commands that call
 * back into the presenter. ShowError fills all three values in one call.
 */
using System.Windows.Input;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.UI;

namespace WorkSpacesClient.Windows.UseCases.ErrorUseCase
{
    /// <summary>
    /// The error page: the message, and the retry and change-registration actions where the
    /// presenter offers them.
    /// </summary>
    public class ErrorViewModel : WindowsViewModelBase<IErrorPresenterInput>, IErrorPresenterOutput
    {
        private string _errorMessage;
        private bool _canRetry;
        private bool _canChangeRegistration;

        public ErrorViewModel()
        {
            // Neither command has an enable check, so both are always executable. With no
            // presenter, a click does nothing.
            RetryCommand = new RelayCommand(() => Presenter?.Retry());
            ChangeRegistrationCodeCommand = new RelayCommand(() => Presenter?.ChangeRegistrationCode());
        }

        public ICommand RetryCommand { get; }

        public ICommand ChangeRegistrationCodeCommand { get; }

        public string ErrorMessage
        {
            get => _errorMessage;
            set => Set(() => ErrorMessage, ref _errorMessage, value);
        }

        /// <summary>
        /// Set only from the presenter's offer and kept apart from RetryCommand, whose state never
        /// changes.
        /// </summary>
        public bool CanRetry
        {
            get => _canRetry;
            set => Set(() => CanRetry, ref _canRetry, value);
        }

        public bool CanChangeRegistration
        {
            get => _canChangeRegistration;
            set => Set(() => CanChangeRegistration, ref _canChangeRegistration, value);
        }

        public void ShowError(string message, bool canRetry, bool canChangeRegistration)
        {
            ErrorMessage = message;
            CanRetry = canRetry;
            CanChangeRegistration = canChangeRegistration;
        }
    }
}
