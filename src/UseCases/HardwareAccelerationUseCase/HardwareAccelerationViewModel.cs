using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.HardwareAccelerationUseCase;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.Infrastructure.Dialog;

namespace WorkSpacesClient.Windows.UseCases.HardwareAccelerationUseCase
{
  
    /// <summary>
    /// ViewModel for HardwareAcceleration.
    /// Used by <see cref="HardwareAccelerationDialog"/>.
    /// </summary>
    internal class HardwareAccelerationViewModel : DialogViewModelBase<IHardwareAccelerationPresenterInput>,
                                                   IHardwareAccelerationPresenterOutput
    {
        private bool _isHwAccEnabledInitial;
        private bool _isHwAccEnabled;
        private string _hwAccHelpUrl;

        /// <summary>
        /// Gets or sets hardware acceleration help URL.
        /// </summary>
        public string HwAccHelpUrl
        {
            get => _hwAccHelpUrl;
            set => Set(() => HwAccHelpUrl, ref _hwAccHelpUrl, value);
        }

        /// <summary>
        /// Gets cancel command
        /// </summary>
        public ICommand CancelCommand { get; }

        /// <summary>
        /// Gets save command
        /// </summary>
        public ICommand SaveCommand { get; }

        /// <summary>
        /// Gets link command
        /// </summary>
        public ICommand LinkClickedCommand { get; }

        public HardwareAccelerationViewModel()
        {
            // The false argument turns off weak references, so the command keeps its delegate
            // target alive.
            CancelCommand = new RelayCommand(CloseDialog, false);
            SaveCommand = new RelayCommand(Save, false);
            LinkClickedCommand = new RelayCommand<string>(OnLinkClicked, false);
        }

        /// <summary>
        /// Gets or sets control hardware asseleration state.
        /// Value is true when control hardware asseleration is enabled.
        /// Value is false when control hardware acceleration is disabled.
        /// </summary>
        public bool IsHwAccEnabled
        {
            get => _isHwAccEnabled;
            set {
                Set(() => IsHwAccEnabled, ref _isHwAccEnabled, value);
                RaisePropertyChanged(()=>IsChanged);
            }
        }
        /// <summary>
        /// Compares against the value last given by SetData, so toggling back to the original value
        /// makes IsChanged false again.
        /// </summary>
        public bool IsChanged => _isHwAccEnabled != _isHwAccEnabledInitial;

        /// <summary>
        /// Gets pop-up box title.
        /// </summary>
        public override string DialogTitle => LocalizedStrings.HARDWARE_ACCELERATION_DIALOG_TITLE;

        /// <summary>
        /// Opens the clicked link.
        /// </summary>
        public void OnLinkClicked(string url)
        {
            try
            {
                // Failures to open the URL are logged and not rethrown, so a bad link never takes
                // down the dialog.
                WindowsDevice.ExecuteUrl(url);
            }
            catch (Exception e)
            {
                Log.Error($"Failed to open {url}. {e.Message} : {e.StackTrace}");
            }
        }

        /// <summary>
        /// Saves the hardware acceleration setting when user clicks on OK button and closes the dialog.
        /// </summary>
        public void Save()
        {
            // Sends the current toggle state even when IsChanged is false.
            Presenter.SetData(IsHwAccEnabled);
            CloseDialog();
        }

        public void SetData(bool isHwAccEnabled,string hwAccHelpUrl)
        {
            // The baseline is set before the property, so IsChanged is raised as false when the
            // dialog is filled with initial data.
            _isHwAccEnabledInitial = isHwAccEnabled;
            IsHwAccEnabled = isHwAccEnabled;
            HwAccHelpUrl = hwAccHelpUrl;
        }
    }
}
