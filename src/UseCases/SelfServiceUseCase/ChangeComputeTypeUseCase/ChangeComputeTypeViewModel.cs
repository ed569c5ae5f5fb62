/*
 * Backs the change-compute-type dialog. The presenter fills it through SetComputeTypeList, and the
 * view binds to Options, SelectedOption and IsUpdateButtonEnabled. The update command sends the
 * chosen option back to the presenter's ChangeComputeType. Presenter output calls also reach this
 * class to close the dialog or show an error. Property setters go through the base Set helper,
 * which takes the property expression and the backing field so bound controls can be notified.
 */
using System.Collections.Generic;
using WorkSpacesClient.Common.Entities;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.ChangeComputeTypeUseCase;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.Infrastructure.Dialog;
using WorkSpacesClient.Windows.UI;

namespace WorkSpacesClient.Windows.UseCases.SelfServiceUseCase.ChangeComputeTypeUseCase
{
    internal class ChangeComputeTypeViewModel : DialogViewModelBase<IChangeComputeTypePresenterInput>, IChangeComputeTypePresenterOutput
    {
        private string _currentComputeType;
        private List<ComputeTypeOption> _options;
        private ComputeTypeOption _selectedOption;
        private bool _isUpdateButtonEnabled;

        public override string DialogTitle
        {
            get
            {
                return LocalizedStrings.CHANGE_COMPUTE_TYPE_DIALOG_TITLE;
            }
        }

        public RelayCommand CancelCommand { get; }
        public RelayCommand UpdateCommand { get; }
        public RelayCommand<string> RequestNavigateCommand { get; }

        public ChangeComputeTypeViewModel()
        {
            // Starts with an empty list so SetComputeTypeList can add to it directly.
            Options = new List<ComputeTypeOption>();

            CancelCommand = new RelayCommand(CloseDialog);
            UpdateCommand = new RelayCommand(ChangeComputeType);
            RequestNavigateCommand = new RelayCommand<string>(HyperlinkRequestNavigate);
        }

        public string CurrentComputeType
        {
            get
            {
                return _currentComputeType;
            }

            set
            {
                Set(() => CurrentComputeType, ref _currentComputeType, value);
            }
        }

         public bool IsUpdateButtonEnabled
        {
            get
            {
                return _isUpdateButtonEnabled;
            }

            set
            {
                Set(() => IsUpdateButtonEnabled, ref _isUpdateButtonEnabled, value);
            }
        }

        public string AmazonPricingUrl
        {
            get
            {
                return CommonAppConfig.AmazonPricingUrl;
            }
        }

        public List<ComputeTypeOption> Options
        {
            get
            {
                return _options;
            }

            set
            {
                Set(() => Options, ref _options, value);
            }
        }

        public ComputeTypeOption SelectedOption
        {
            get
            {
                return _selectedOption;
            }
            set
            {
                Set(() => SelectedOption, ref _selectedOption, value);
                // Recomputed on every selection. The update button is enabled only when the chosen
                // option's Display differs from CurrentComputeType, so reselecting the current
                // type disables it again.
                IsUpdateButtonEnabled = CurrentComputeType != SelectedOption.Display;
            }
        }

        /// <summary>
        /// CurrentComputeType is set before the loop because both the isCurrentType test and the
        /// SelectedOption setter compare against it. Options are appended to the existing list
        /// without clearing it, so each call adds a full set of entries.
        /// </summary>
        public void SetComputeTypeList(List<string> computeTypeList, string currentComputeType)
        {
            Log.Debug("SetComputeTypeList parameter computeType list: [\"{0}\"]", string.Join("\", \"", computeTypeList.ToArray()));
            Log.Debug("SetComputeTypeList parameter currentComputeType: \"{0}\"", currentComputeType);

            CurrentComputeType = currentComputeType;

            computeTypeList.ForEach(i =>
            {
                // An entry counts as current when the presenter's short form of it equals
                // currentComputeType. The matching option becomes the selection, and if several
                // match, the last one wins.
                bool isCurrentType = Presenter.GetShortComputeType(i) == CurrentComputeType;
                var option = new ComputeTypeOption(i, Presenter.GetShortComputeType(i), Presenter.GetComputeTypeDescription(i), isCurrentType);
                Options.Add(option);
                if(isCurrentType)
                {
                    SelectedOption = option;
                }
            });
        }

        /// <summary>
        /// Shows a modal error box. The dialog itself stays open afterwards, unlike the volume-size
        /// dialog's version of this method.
        /// </summary>
        public void ShowErrorWithoutRetry(string localizedMessage)
        {
            System.Windows.MessageBox.Show(localizedMessage, null,
                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        }

        public void ShowErrorWithRetry(string localizedMessage)
        {
        }

        private void ChangeComputeType()
        {
            Presenter.ChangeComputeType(SelectedOption.ToString());
        }

        #region IChangeComputeTypePresenterOutput methods

        /// <summary>
        /// Explicit interface member so the presenter can ask the dialog to close through the base
        /// CloseDialog.
        /// </summary>
        void IChangeComputeTypePresenterOutput.CloseDialog()
        {
            CloseDialog();
        }

        #endregion

        /// <summary>
        /// Runs when the view's hyperlink command fires and passes the URL unchanged to
        /// WindowsDevice.ExecuteUrl.
        /// </summary>
        private void HyperlinkRequestNavigate(string url)
        {
            WindowsDevice.ExecuteUrl(url);
        }
    }
}
