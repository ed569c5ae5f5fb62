/*
 * Backs the streaming settings dialog. The presenter first calls ShowCurrentSettings to hand over
 * a StreamingSettings snapshot, and the bound high-DPI option then edits IsHighDpiMode. IsChanged
 * compares that value with the snapshot. Save copies the snapshot, applies the edited flag, awaits
 * the presenter's save and then closes the dialog; Cancel closes it without saving.
 */
using GalaSoft.MvvmLight;
using System;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.StreamingSettingsUseCase;
using WorkSpacesClient.Windows.Infrastructure.Dialog;
using WorkSpacesClient.Windows.UI;

namespace WorkSpacesClient.Windows.UseCases.StreamingSetttingsUseCase
{
    public class StreamingSettingsViewModel : DialogViewModelBase<IStreamingSettingsPresenterInput>,
        IStreamingSettingsPresenterOutput
    {
        public StreamingSettingsViewModel()
        {
            CancelCommand = new RelayCommand(CloseWindow);
            SaveCommand = new RelayCommand(Save);
        }

        /// <summary>
        /// The snapshot from the presenter. Save reads it, so ShowCurrentSettings must have run
        /// before SaveCommand executes.
        /// </summary>
        private StreamingSettings _currentSettings { get; set; }



        public override string DialogTitle => LocalizedStrings.STREAMING_SETTINGS_DIALOG_TITLE;

        public RelayCommand CancelCommand { get; }

        public RelayCommand SaveCommand { get; }

        private bool _isHighDpiMode;
        public bool IsHighDpiMode
        {
            get { return _isHighDpiMode; }
            set
            {
                Set(() => IsHighDpiMode, ref _isHighDpiMode, value);
                // IsChanged is derived from this value, so bindings to it must be told to re-read.
                RaisePropertyChanged(() => IsChanged);
            }
        }

        private string _highDpiHelpUrl;

        public string HighDpiHelpUrl
        {
            get { return _highDpiHelpUrl; }
            set { Set(() => HighDpiHelpUrl, ref _highDpiHelpUrl, value); }
        }


        public bool IsChanged
        {
            get
            {
                // Before ShowCurrentSettings runs, the left side is null and null != false is
                // true, so IsChanged reports true.
                return _currentSettings?.IsHighDpiMode != IsHighDpiMode;
            }
        }




        public void ShowCurrentSettings(StreamingSettings getSettings)
        {
            _currentSettings = getSettings;

            // Writes the backing field and raises both notifications itself, so after loading
            // IsChanged reads false.
            _isHighDpiMode = _currentSettings.IsHighDpiMode;
            RaisePropertyChanged(() => IsHighDpiMode);
            RaisePropertyChanged(() => IsChanged);
        }

        public void Close()
        {
            CloseDialog();
        }

        private async void Save()
        {
            // Works on a copy so the snapshot keeps the loaded values while the save is in
            // progress.
            var newSettings = _currentSettings.DeepClone();
            newSettings.IsHighDpiMode = IsHighDpiMode;
            
            // ConfigureAwait(true) resumes on the captured context, so CloseDialog runs back on
            // the dialog's thread.
            await Presenter.SaveSettings(newSettings).ConfigureAwait(true);

            // Close dialog once the dialog has finished saving
            CloseDialog();
        }

        private void CloseWindow()
        {
            CloseDialog();
        }

        public void SetHelpUrl(string url)
        {
            HighDpiHelpUrl = url;
        }
    }
}
