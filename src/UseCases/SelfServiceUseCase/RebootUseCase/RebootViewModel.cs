/*
 * Backs the reboot confirmation dialog. The cancel command closes the dialog, and the reboot
 * command forwards to the presenter held by the dialog base class. The presenter reports back
 * through the output methods, where an error box closes the dialog once it is acknowledged.
 */
using WorkSpacesClient.Common.Services.Localization;
using System.Windows;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.RebootPresenter;
using WorkSpacesClient.Windows.Infrastructure.Dialog;
using WorkSpacesClient.Windows.UI;

namespace WorkSpacesClient.Windows.UseCases.SelfServiceUseCase.RebootUseCase
{
    internal class RebootViewModel : DialogViewModelBase<IRebootPresenterInput>, IRebootPresenterOutput
    {
        public override string DialogTitle => LocalizedStrings.REBOOT_WORKSPACE;

        public RelayCommand CancelClickCommand => new RelayCommand(CloseDialog);
        public RelayCommand RebootClickCommand => new RelayCommand(Reboot);

        public void ShowErrorWithoutRetry(string localizedMessage)
        {
            // The error box offers only an OK button, and the dialog closes when the box returns
            // OK.
            if (MessageBox.Show(localizedMessage, null, MessageBoxButton.OK, MessageBoxImage.Error) == MessageBoxResult.OK)
            {
                Close();
            }
        }

        public void ShowErrorWithRetry(string localizedMessage)
        {
        }

        public void Close()
        {
            CloseDialog();
        }

        private void Reboot()
        {
            Presenter.Reboot();
        }
    }
}
