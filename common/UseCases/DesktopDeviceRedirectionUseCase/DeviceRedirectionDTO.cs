using WorkSpacesClient.Common.Protocol;

namespace WorkSpacesClient.Common.UseCases.DesktopDeviceRedirectionUseCase
{
    /// <summary>
    /// One local device and whether it is used on the desktop (redirected) or on this computer.
    /// </summary>
    public class DeviceRedirectionDTO
    {
        public string DeviceFriendlyName { get; set; }

        public string DeviceUniqueID { get; set; }

        public RedirectedDeviceType DeviceType { get; set; }

        public bool DeviceRedirectToRemote { get; set; }

        /// <summary>
        /// False for a device the session cannot take (it is listed apart and never changed).
        /// </summary>
        public bool Useable { get; set; }
    }
}
