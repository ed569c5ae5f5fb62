using WorkSpacesClient.Common.Entity;

namespace WorkSpacesClient.Common.Infrastructure
{
    /// <summary>
    /// Facts about the device the client runs on.
    /// </summary>
    public interface IDevice
    {
        string ProductVersion { get; }

        string ClientReleaseDate { get; }

        string GetUpdateUrl(Region region);

        string GetCustomUpdateUrl(Region region);

        /// <summary>
        /// The platform name sent to the services.
        /// </summary>
        string Platform { get; }

        string PlatformForCoBranding { get; }

        string PlatformAppName { get; }

        /// <summary>
        /// The device's IPv4 address.
        /// </summary>
        string GetIp();

        string GetSerialNumber();

        string GetDeviceUUID();

        void LaunchUrl(string url);

        string BaseDirectory { get; }

        string AssetsDirectory { get; }

        /// <summary>
        /// The user's folder for the client's data, ending with a separator.
        /// </summary>
        string AppDataFolder { get; }

        string HostOS { get; }

        string HostOSVersion { get; }

        Proxy Proxy { get; }

        string GetVendorName();

        string GetModelNumber();
    }
}
