/*
 * Shows the confirmation page for a volume size increase as eight bindable text lines. The router
 * opens this dialog and calls SetData, which formats the summary in Line1 and fills the remaining
 * lines from localized strings. The close command simply closes the dialog.
 */
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase;
using WorkSpacesClient.Windows.Infrastructure.Dialog;
using WorkSpacesClient.Windows.UI;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Windows.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
    public class ConfirmationPageViewModel : DialogViewModelBase<IConfirmationPagePresenterInput>, IConfirmationPagePresenterOutput
    {
        #region Private Members

        /// <summary>
        /// One backing field per displayed line. Each is written only by SetData, and always
        /// through its property so the view is notified.
        /// </summary>
        private string _line1;
        private string _line2;
        private string _line3;
        private string _line4;
        private string _line5;
        private string _line6;
        private string _line7;
        private string _line8;

        #endregion

        #region Public Properties

        public RelayCommand CloseCommand { get; }

        public override string DialogTitle
        {
            get
            {
                return LocalizedStrings.INCREASE_VOLUME_SIZE_DIALOG_TITLE;
            }
        }

        public string Line1
        {
            get => _line1;
            set => Set(() => Line1, ref _line1, value);
        }

        public string Line2
        {
            get => _line2;
            set => Set(() => Line2, ref _line2, value);
        }

        public string Line3
        {
            get => _line3;
            set => Set(() => Line3, ref _line3, value);
        }

        public string Line4
        {
            get => _line4;
            set => Set(() => Line4, ref _line4, value);
        }

        public string Line5
        {
            get => _line5;
            set => Set(() => Line5, ref _line5, value);
        }

        public string Line6
        {
            get => _line6;
            set => Set(() => Line6, ref _line6, value);
        }

        public string Line7
        {
            get => _line7;
            set => Set(() => Line7, ref _line7, value);
        }

        public string Line8
        {
            get => _line8;
            set => Set(() => Line8, ref _line8, value);
        }

        #endregion

        #region Constructor

        public ConfirmationPageViewModel()
        {
            CloseCommand = new RelayCommand(CloseDialog);
        }

        #endregion
        
        #region Public methods
        
        public void SetData(
            IncreaseVolumeSizePresenter.DriveToIncrease driveToIncrease,
            string oldVolumeSizeInGib,
            string newVolumeSizeInGib)
        {
            // The format receives three values in this order: the drive's ToString text, the old
            // size, then the new size. Both sizes arrive as strings in GiB.
            Line1 = string.Format(
                LocalizedStrings.INCREASING_VOLUME_SIZE_STRING_FORMAT,
                driveToIncrease.ToString(),
                oldVolumeSizeInGib,
                newVolumeSizeInGib);
            Line2 = LocalizedStrings.PROCESS_TAKE_AN_HOUR;
            Line3 = LocalizedStrings.INCREASE_VOLUME_SIZE_CONTINUE_OPERATION_MESSAGE;
            // Lines four to eight are prefixed with a bullet so they read as a list under the
            // message in Line3.
            Line4 = " • " + LocalizedStrings.CHANGING_YOUR_COMPUTE_TYPE;
            Line5 = " • " + LocalizedStrings.REBUILDING_YOUR_WORKSPACE;
            Line6 = " • " + LocalizedStrings.RESTARTING_YOUR_WORKSPACE;
            Line7 = " • " + LocalizedStrings.INCREASING_YOUR_DISK_SIZE;
            Line8 = " • " + LocalizedStrings.SWITCHING_YOUR_RUNNING_MODE;
        }
        
        #endregion
    }
}
