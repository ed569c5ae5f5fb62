/*
 * The hardware-acceleration dialog's port: it receives the saved on/off value and the help page
 * address.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.HardwareAccelerationUseCase
{
    public interface IHardwareAccelerationPresenterOutput : IPresenterOutputBase
    {
        void SetData(bool isHwAccEnabled, string hwAccHelpUrl);
    }
}
