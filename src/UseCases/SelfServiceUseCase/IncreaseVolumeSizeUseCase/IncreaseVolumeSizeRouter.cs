/*
 * Lets the volume-size presenter open the confirmation page through the dialog service, passing
 * the drive and the sizes on to that page's view model.
 */
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase;
using WorkSpacesClient.Windows.Infrastructure.Dialog;

namespace WorkSpacesClient.Windows.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
    /// <summary>
    /// Host's implementation of <see cref="IIncreaseVolumeSizeRouter"/>
    /// </summary>
    internal class IncreaseVolumeSizeRouter : IIncreaseVolumeSizeRouter
    {
        #region Private fields

        private readonly DialogService _dialogService;

        #endregion

        #region Constructor

        public IncreaseVolumeSizeRouter(
            DialogService dialogService)
        {
            _dialogService = dialogService;
        }

        #endregion

        #region IIncreaseVolumeSizeRouter Members

        /// <summary>
        /// The callback receives the new view model and its presenter. It calls SetData so the
        /// page's text is built from the drive and the two GiB sizes.
        /// </summary>
        public void ShowConfirmationPage(
            IncreaseVolumeSizePresenter.DriveToIncrease driveToIncrease,
            string oldVolumeSizeInGib,
            string newVolumeSizeInGib)
        {
            // Show the confirmation page
            _dialogService.ShowDialog<ConfirmationPageViewModel, ConfirmationPagePresenter, IConfirmationPagePresenterInput, IConfirmationPagePresenterOutput >(
                false,
                (vc, p) => vc.SetData(driveToIncrease, oldVolumeSizeInGib, newVolumeSizeInGib),
                false);
        }

        #endregion
    }
}
