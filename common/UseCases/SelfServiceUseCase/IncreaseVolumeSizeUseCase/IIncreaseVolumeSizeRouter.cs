namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
    public interface IIncreaseVolumeSizeRouter
    {
        /// <summary>
        /// Opens the page that confirms the increase has begun.
        /// </summary>
        void ShowConfirmationPage(IncreaseVolumeSizePresenter.DriveToIncrease driveToIncrease, string oldVolumeSizeInGib, string newVolumeSizeInGib);
    }
}
