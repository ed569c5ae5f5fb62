using System.Collections.Generic;
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.DesktopDeviceRedirectionUseCase
{
    /// <summary>
    /// The device dialog. Its error members throw, so they are not part of the port: failures
    /// are only logged.
    /// </summary>
    public interface IDesktopDeviceRedirectionPresenterOutput : IPresenterOutputBase
    {
        void PopulateDeviceList(List<DeviceRedirectionDTO> deviceList);

        void ShowDeviceDriverInstallUi(bool shouldShow);
    }
}
