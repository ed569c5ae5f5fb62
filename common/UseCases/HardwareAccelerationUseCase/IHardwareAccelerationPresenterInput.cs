using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.HardwareAccelerationUseCase
{
    public interface IHardwareAccelerationPresenterInput : IPresenterInputBase
    {
        /// <summary>
        /// Saves whether the streaming uses hardware acceleration.
        /// </summary>
        void SetData(bool isHwAccEnabled);
    }
}
