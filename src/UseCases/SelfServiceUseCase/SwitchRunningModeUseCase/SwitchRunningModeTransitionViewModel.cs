/*
 * Shows the progress and outcome of a running-mode switch. It opens with a spinning icon,
 * SetNewRunningMode stores the target mode and writes the in-progress message, and the presenter
 * later calls ShowSuccess or ShowError to replace the message and swap in a static status icon.
 * Icons are WPF application resources looked up by key. Closing the window cancels the presenter's
 * polling first.
 */
using WorkSpacesClient.Common.Services.Localization;
using System;
using System.Windows;
using System.Windows.Media;
using WorkSpacesClient.Common.Extensions;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase;
using WorkSpacesClient.Windows.Infrastructure.Dialog;

namespace WorkSpacesClient.Windows.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase
{
    internal class SwitchRunningModeTransitionViewModel : DialogViewModelBase<ISwitchRunningModeTransitionPresenterInput>, ISwitchRunningModeTransitionPresenterOutput
    {
        #region Properties
        private ImageSource _iconImageSource;
        private bool _isStatusIconSpinning = true;
        private string _message;
        /// <summary>
        /// Set by SetNewRunningMode and read again by ShowSuccess, so the success message names the
        /// same mode as the in-progress one.
        /// </summary>
        private RunningMode _newRunningMode;

        public override string DialogTitle => LocalizedStrings.SWITCH_RUNNING_MODE_DIALOG_TITLE;

        protected const string SUCCESS_ICON_NAME = "SuccessDrawingImage";
        protected const string ERROR_ICON_NAME = "ErrorDrawingImage";
        protected const string SPINNER_ICON_NAME = "SpinnerDrawingImage";

        public ImageSource IconImageSource
        {
            get => _iconImageSource;
            set => Set(() => IconImageSource, ref _iconImageSource, value);
        }

        public bool IsStatusIconSpinning
        {
            get => _isStatusIconSpinning;
            set => Set(() => IsStatusIconSpinning, ref _isStatusIconSpinning, value);
        }

        public string Message
        {
            get => _message;
            set => Set(() => Message, ref _message, value);
        }
        #endregion

        public SwitchRunningModeTransitionViewModel()
        {
            SetStatusIcon(SPINNER_ICON_NAME, true);
        }

        /// <summary>
        /// The spinning flag is set before the lookup, so it changes even when the icon fails to
        /// load.
        /// </summary>
        protected void SetStatusIcon(string icon_name, bool isSpinning = false)
        {
            IsStatusIconSpinning = isSpinning;
            try
            {
                // FindResource throws when the key is missing, which the catch logs at debug
                // level, leaving the previous icon shown; a resource that is not an ImageSource
                // becomes null through the cast.
                IconImageSource = Application.Current.FindResource(icon_name) as ImageSource;
            }
            catch (Exception ex)
            {
                WorkSpacesClient.Common.Infrastructure.Diagnostics.Log.Debug("Status icon failed to load: {0}", ex.Message);
            }
        }

        public void SetNewRunningMode(RunningMode runningMode)
        {
            _newRunningMode = runningMode;
            Message = string.Format(LocalizedStrings.SWITCHING_TO_RUNNING_MODE, _newRunningMode.GetDescriptionFromEnumValue());
        }

        public void ShowError()
        {
            Message = LocalizedStrings.SELF_SERVICE_SWITCH_RUNNING_MODE_ERROR;
            SetStatusIcon(ERROR_ICON_NAME);
        }

        public void ShowSuccess()
        {
            Message = string.Format(LocalizedStrings.SWITCHED_TO_RUNNING_MODE, _newRunningMode.GetDescriptionFromEnumValue());
            SetStatusIcon(SUCCESS_ICON_NAME);
        }

        /// <summary>
        /// Polling is cancelled before returning true, so the presenter stops checking once the
        /// dialog is closing.
        /// </summary>
        public override bool WindowShouldClose()
        {
            Presenter.CancelPolling();
            return true;
        }
    }
}
