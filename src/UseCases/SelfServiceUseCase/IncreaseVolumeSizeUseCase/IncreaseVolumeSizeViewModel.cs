/*
 * Backs the increase-volume-size dialog. The presenter supplies the current drive sizes through
 * SetCurrentVolumeSizes, then calls one of two methods. SetNewVolumeSize offers an increase and
 * enables the button; SetMaximumUserVolumeSizeUi explains that no increase is possible and
 * disables it. The increase command forwards to the presenter, and an error without retry closes
 * the dialog once acknowledged.
 */
using System.Windows;
using WorkSpacesClient.Common.Entities;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase;
using WorkSpacesClient.Windows.Infrastructure.Dialog;
using WorkSpacesClient.Windows.UI;

namespace WorkSpacesClient.Windows.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
    /// <summary>
    /// Host's implementation of <see cref="IIncreaseVolumeSizePresenterOutput"/>.
    /// </summary>
    internal class IncreaseVolumeSizeViewModel : DialogViewModelBase<IIncreaseVolumeSizePresenterInput>, IIncreaseVolumeSizePresenterOutput
    {
        #region Private Members

        private bool _isIncreaseButtonEnabled;
        /// <summary>
        /// Raw sizes as received from the presenter, kept beside the formatted labels built from
        /// them.
        /// </summary>
        private string _currentRootVolumeSize;
        private string _currentUserVolumeSize;
        private string _newUserVolumeSize;
        private string _currentRootVolumeSizeStr;
        private string _currentUserVolumeSizeStr;
        private string _increaseVolumeSizeStr;
        private string _increaseVolumeSizeMessage;
        private string _amazonPricingUrlDisplay;
        #endregion

        #region Public Properties

        public override string DialogTitle
        {
            get
            {
                return LocalizedStrings.INCREASE_VOLUME_SIZE_DIALOG_TITLE;
            }
        }

        public RelayCommand CancelCommand { get; }
        public RelayCommand IncreaseVolumeSizeCommand { get; }

        /// <summary>
        /// Starts false. Only SetNewVolumeSize (true) and SetMaximumUserVolumeSizeUi (false) change
        /// it, so the button stays disabled until the presenter reports that an increase is
        /// possible.
        /// </summary>
        public bool IsIncreaseButtonEnabled
        {
            get
            {
                return _isIncreaseButtonEnabled;
            }

            set
            {
                Set(() => IsIncreaseButtonEnabled, ref _isIncreaseButtonEnabled, value);
            }
        }

        public string CurrentRootVolumeSizeStr
        {
            get
            {
                return _currentRootVolumeSizeStr;
            }

            set
            {
                Set(() => CurrentRootVolumeSizeStr, ref _currentRootVolumeSizeStr, value);
            }
        }

        public string CurrentUserVolumeSizeStr
        {
            get
            {
                return _currentUserVolumeSizeStr;
            }

            set
            {
                Set(() => CurrentUserVolumeSizeStr, ref _currentUserVolumeSizeStr, value);
            }
        }

        public string IncreaseVolumeSizeStr
        {
            get
            {
                return _increaseVolumeSizeStr;
            }

            set
            {
                Set(() => IncreaseVolumeSizeStr, ref _increaseVolumeSizeStr, value);
            }
        }

        public string IncreaseVolumeSizeMessage
        {
            get
            {
                return _increaseVolumeSizeMessage;
            }

            set
            {
                Set(() => IncreaseVolumeSizeMessage, ref _increaseVolumeSizeMessage, value);
            }
        }

        /// <summary>
        /// Link text shown beside AmazonPricingUrl. It stays empty until SetNewVolumeSize sets it,
        /// and SetMaximumUserVolumeSizeUi empties it again.
        /// </summary>
        public string AmazonPricingUrlDisplay
        {
            get
            {
                return _amazonPricingUrlDisplay;
            }
            set
            {
                Set(() => AmazonPricingUrlDisplay, ref _amazonPricingUrlDisplay, value);
            }
        }

        public string AmazonPricingUrl
        {
            get
            {
                return CommonAppConfig.AmazonPricingUrl;
            }
        }

        #endregion

        #region Public methods

        public IncreaseVolumeSizeViewModel()
        {
            CancelCommand = new RelayCommand(CloseDialog);
            IncreaseVolumeSizeCommand = new RelayCommand(IncreaseVolumeSize);
        }

        /// <summary>
        /// Stores the raw sizes, then formats each into its own localized label, one for the C
        /// drive and one for the D drive as the string keys name them. For example, a root size of
        /// "80" fills the C-drive format.
        /// </summary>
        public void SetCurrentVolumeSizes(
            string currentRootVolumeSize,
            string currentUserVolumeSize)
        {
            _currentRootVolumeSize = currentRootVolumeSize;
            _currentUserVolumeSize = currentUserVolumeSize;
            CurrentRootVolumeSizeStr = string.Format(LocalizedStrings.SELF_SERVICE_CHANGE_VOLUME_C_DRIVE, currentRootVolumeSize);
            CurrentUserVolumeSizeStr = string.Format(LocalizedStrings.SELF_SERVICE_CHANGE_VOLUME_D_DRIVE, currentUserVolumeSize);
        }

        public void ShowErrorWithoutRetry(string localizedMessage)
        {
            // The dialog closes only when the message box returns OK, the sole button offered.
            if (MessageBox.Show(localizedMessage, null,
                MessageBoxButton.OK, MessageBoxImage.Error) == MessageBoxResult.OK)
            {
                CloseDialog();
            }
        }

        public void ShowErrorWithRetry(string localizedMessage)
        {
        }

        /// <summary>
        /// The request goes straight to the presenter; this view model does no checks of its own
        /// before forwarding it.
        /// </summary>
        public void IncreaseVolumeSize()
        {
            Presenter.IncreaseVolumeSize();
        }

        #endregion

        #region IIncreaseVolumeSizePresenterOutput Members

        void IIncreaseVolumeSizePresenterOutput.CloseDialog()
        {
            CloseDialog();
        }

        /// <summary>
        /// Builds the old-to-new sentence with the drive name, old size and new size in that order.
        /// It then restores the message and pricing link text and enables the increase button.
        /// </summary>
        public void SetNewVolumeSize(
            string driveToIncrease,
            string oldVolumeSizeInGib,
            string newVolumeSizeInGib)
        {
            IncreaseVolumeSizeStr =
                string.Format(LocalizedStrings.INCREASE_VOLUME_SIZE_TO_NEW_SIZE,
                    driveToIncrease,
                    oldVolumeSizeInGib,
                    newVolumeSizeInGib);
            IncreaseVolumeSizeMessage = LocalizedStrings.INCREASE_VOLUME_SIZE_MESSAGE;
            AmazonPricingUrlDisplay = LocalizedStrings.AMAZON_WORKSPACES_PRICING;
            IsIncreaseButtonEnabled = true;
        }

        /// <summary>
        /// Used when the user volume is already at its largest. The size line and link text are
        /// cleared and the button is disabled, leaving only the maximum-size message.
        /// </summary>
        public void SetMaximumUserVolumeSizeUi()
        {
            IncreaseVolumeSizeMessage = LocalizedStrings.INCREASE_FROM_MAXIMUM_VOLUME_SIZE_MESSAGE;
            IncreaseVolumeSizeStr = "";
            AmazonPricingUrlDisplay = "";
            IsIncreaseButtonEnabled = false;
        }
        #endregion
    }
}
