using System.Collections.Generic;
using System.Threading.Tasks;

namespace WorkSpacesClient.Common.UseCases.DesktopDeviceRedirectionUseCase
{
    /// <summary>
    /// The local devices the session's plugins can redirect into the desktop (USB devices, audio
    /// and video inputs), implemented over those plugins.
    /// </summary>
    public interface IRedirectableDevices
    {
        /// <summary>
        /// The devices the plugins report now, each with whether it is redirected.
        /// </summary>
        Task<List<DeviceRedirectionDTO>> GetDevicesAsync();

        /// <summary>
        /// Redirects the device or gives it back, as its DeviceRedirectToRemote says; false when
        /// the plugin refused.
        /// </summary>
        bool SetRedirection(DeviceRedirectionDTO device);

        /// <summary>
        /// Whether the driver that USB redirection needs is installed on this computer.
        /// </summary>
        bool IsDriverInstalled { get; }

        /// <summary>
        /// Starts the driver's installation.
        /// </summary>
        void InstallDriver();
    }
}
