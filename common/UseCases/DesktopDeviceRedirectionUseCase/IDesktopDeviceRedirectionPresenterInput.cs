using System.Collections.Generic;
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.DesktopDeviceRedirectionUseCase
{
    public interface IDesktopDeviceRedirectionPresenterInput : IPresenterInputBase
    {
        /// <summary>
        /// The usable devices as the user left them.
        /// </summary>
        void UpdateDeviceRedirectionState(List<DeviceRedirectionDTO> deviceList);

        void InstallDriver();
    }
}
