using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
    public interface IIncreaseVolumeSizePresenterInput : IPresenterInputBase
    {
        /// <summary>
        /// Asks for the increase the dialog offers.
        /// </summary>
        void IncreaseVolumeSize();
    }
}
