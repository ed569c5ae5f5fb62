namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
    public interface IIncreaseVolumeSizePresenterOutput : ISelfServicePresenterOutput
    {
        /// <summary>
        /// The sizes of the root drive (C) and the user drive (D), in GiB.
        /// </summary>
        void SetCurrentVolumeSizes(string currentRootVolumeSize, string currentUserVolumeSize);

        /// <summary>
        /// The increase on offer: which drive (its letter), from which size to which, in GiB.
        /// </summary>
        void SetNewVolumeSize(string driveToIncrease, string oldVolumeSizeInGib, string newVolumeSizeInGib);

        /// <summary>
        /// Both drives have their largest size: nothing is offered.
        /// </summary>
        void SetMaximumUserVolumeSizeUi();

        void CloseDialog();
    }
}
