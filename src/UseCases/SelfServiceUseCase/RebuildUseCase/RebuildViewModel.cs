/*
 * Backs the rebuild confirmation dialog, wiring its cancel and rebuild buttons to closing the
 * dialog and to the presenter's Rebuild request. The presenter answers through the output methods
 * below, and an error without retry is shown in a modal box that closes the dialog after the user
 * presses OK.
 */
using WorkSpacesClient.Common.Services.Localization;
using System.Windows;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.RebuildPresenter;
using WorkSpacesClient.Windows.Infrastructure.Dialog;
using WorkSpacesClient.Windows.UI;

namespace WorkSpacesClient.Windows.UseCases.SelfServiceUseCase.RebuildUseCase
{
    internal class RebuildViewModel : DialogViewModelBase<IRebuildPresenterInput>, IRebuildPresenterOutput
    {
        public override string DialogTitle => LocalizedStrings.REBUILD_WORKSPACE;

        public RelayCommand CancelClickCommand => new RelayCommand(CloseDialog);
        public RelayCommand RebuildClickCommand => new RelayCommand(Rebuild);

        public void ShowErrorWithoutRetry(string localizedMessage)
        {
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

        /// <summary>
        /// Runs from RebuildClickCommand; the outcome arrives later through the output methods.
        /// </summary>
        private void Rebuild()
        {
            Presenter.Rebuild();
        }
    }
}
