/*
 * Lets the user pick a running mode for the workspace. The presenter fills the option list through
 * SetRunningModeList, choosing an option enables the switch button only when it differs from the
 * current mode, and the switch command sends the chosen mode back to the presenter. Errors without
 * retry close the dialog after the user acknowledges them.
 */
using WorkSpacesClient.Common.Services.Localization;
using System;
using System.Collections.Generic;
using System.Windows;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase;
using WorkSpacesClient.Windows.Infrastructure.Dialog;
using WorkSpacesClient.Windows.UI;
using WorkSpacesClient.Common.Extensions;

namespace WorkSpacesClient.Windows.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase
{
    public class SwitchRunningModeViewModel : DialogViewModelBase<ISwitchRunningModePresenterInput>, ISwitchRunningModePresenterOutput
    {
        #region Properties
        private List<RunningModeOption> _options;
        private RunningModeOption _selectedOption;
        private bool _isSwitchButtonEnabled;

        public override string DialogTitle => LocalizedStrings.SWITCH_RUNNING_MODE_DIALOG_TITLE;

        public RelayCommand CancelCommand { get; }
        public RelayCommand SwitchCommand { get; }

        /// <summary>
        /// Must be set before SelectedOption changes, since the SelectedOption setter compares
        /// against it.
        /// </summary>
        public RunningMode CurrentRunningMode { get; set; }

        public List<RunningModeOption> Options
        {
            get => _options;
            set => Set(() => Options, ref _options, value);
        }

        public RunningModeOption SelectedOption
        {
            get => _selectedOption;
            set
            {
                Set(() => SelectedOption, ref _selectedOption, value);
                // Example: with CurrentRunningMode AUTO_STOP, selecting the ALWAYS_ON option
                // enables the button, and selecting AUTO_STOP again disables it.
                IsSwitchButtonEnabled = CurrentRunningMode != SelectedOption.RunningMode;
            }
        }
        public String AmazonPricingUrlDisplay => LocalizedStrings.AMAZON_WORKSPACES_PRICING;
        public String AmazonPricingUrl => "https://cloud-desktop.example/pricing/";

        public bool IsSwitchButtonEnabled
        {
            get => _isSwitchButtonEnabled;
            set => Set(() => IsSwitchButtonEnabled, ref _isSwitchButtonEnabled, value);
        }
        #endregion

        public SwitchRunningModeViewModel()
        {
            Options = new List<RunningModeOption>();
            CancelCommand = new RelayCommand(CloseDialog);
            SwitchCommand = new RelayCommand(Switch);
        }

        public void ShowErrorWithoutRetry(string localizedMessage)
        {
            if (MessageBox.Show(localizedMessage, null, MessageBoxButton.OK, MessageBoxImage.Error) == MessageBoxResult.OK)
            {
                CloseDialog();
            }
        }

        public void ShowErrorWithRetry(string localizedMessage)
        {
        }

        public void Switch()
        {
            Presenter.SwitchRunningMode(SelectedOption.RunningMode);
        }

        /// <summary>
        /// The explicit implementation routes the presenter's close request to the base class
        /// CloseDialog.
        /// </summary>
        void ISwitchRunningModePresenterOutput.CloseDialog()
        {
            CloseDialog();
        }

        /// <summary>
        /// Appends one option per name, in the order given. CurrentRunningMode is stored first so
        /// that selecting the current mode below leaves the switch button disabled.
        /// </summary>
        public void SetRunningModeList(List<string> runningModeList, RunningMode currentRunningMode)
        {
            CurrentRunningMode = currentRunningMode;
            runningModeList.ForEach(
                (i) =>
                {
                    // Enum.Parse is case-sensitive here and throws ArgumentException for a name
                    // that is not a RunningMode member.
                    RunningMode runningMode = (RunningMode)Enum.Parse(typeof(RunningMode), i);
                    bool isSelected = runningMode == CurrentRunningMode;
                    string description = null;
                    // Only AUTO_STOP and ALWAYS_ON get a description; any other mode keeps a null
                    // one.
                    switch (runningMode)
                    {
                        case RunningMode.AUTO_STOP:
                            description = LocalizedStrings.RUNNING_MODE_AUTO_STOP_DESCRIPTION;
                            break;
                        case RunningMode.ALWAYS_ON:
                            description = LocalizedStrings.RUNNING_MODE_ALWAYS_ON_DESCRIPTION;
                            break;
                    }

                    var option = new RunningModeOption(runningMode, description, isSelected);
                    Options.Add(option);
                    // Example: for the names AUTO_STOP and ALWAYS_ON with current mode ALWAYS_ON,
                    // two options are added and the second becomes selected. If no name matches
                    // the current mode, SelectedOption is left unchanged.
                    if (isSelected)
                    {
                        SelectedOption = option;
                    }
                }
            );
        }
    }
}
