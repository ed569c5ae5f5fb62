using WorkSpacesClient.Common.Entity;

namespace WorkSpacesClient.Common.Infrastructure
{
    /// <summary>
    /// Facts about the device the client runs on.
    /// </summary>
    public interface IDevice
    {
        /// <summary>The client's version.</summary>
        string ProductVersion { get; }

        /// <summary>The date the client was released.</summary>
        string ClientReleaseDate { get; }

        /// <summary>Where the client's updates for the region are published.</summary>
        string GetUpdateUrl(Region region);

        /// <summary>Where the custom updates for the region are published.</summary>
        string GetCustomUpdateUrl(Region region);

        /// <summary>The platform name sent to the services.</summary>
        string Platform { get; }

        string PlatformForCoBranding { get; }

        string PlatformAppName { get; }

        /// <summary>The device's IPv4 address.</summary>
        string GetIp();

        /// <summary>The device's serial number.</summary>
        string GetSerialNumber();

        /// <summary>A stable identifier of the device.</summary>
        string GetDeviceUUID();

        /// <summary>Opens the URL with the operating system.</summary>
        void LaunchUrl(string url);

        /// <summary>The folder the client runs from.</summary>
        string BaseDirectory { get; }

        /// <summary>The folder of the client's assets.</summary>
        string AssetsDirectory { get; }

        /// <summary>The user's folder for the client's data, ending with a separator.</summary>
        string AppDataFolder { get; }

        string HostOS { get; }

        string HostOSVersion { get; }

        Proxy Proxy { get; }

        string GetVendorName();

        string GetModelNumber();
    }
}
