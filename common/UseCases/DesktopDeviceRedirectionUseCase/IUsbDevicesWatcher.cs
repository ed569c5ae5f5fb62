using System;
using System.Threading.Tasks;

namespace WorkSpacesClient.Common.UseCases.DesktopDeviceRedirectionUseCase
{
    /// <summary>
    /// Tells when a USB device is plugged in or removed, on the main thread.
    /// </summary>
    public interface IUsbDevicesWatcher : IDisposable
    {
        event Func<Task> DeviceListChanged;

        void Start();

        void Stop();
    }
}
