/*
 * Reports facts about the Windows host to shared code: the version, release date and update
 * address from app settings, the address of the first active network interface, a device id,
 * folders, the OS version and the current user's proxy settings from the registry. Most lookups
 * that can fail return fixed text, null or an empty proxy instead of throwing. The device id and
 * the OS version are computed once and cached in fields. Vendor and model come from the injected
 * interactor.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using DeviceId;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.CommonInteractors;
using Microsoft.Win32;

namespace WorkSpacesClient.Windows.Infrastructure
{
    public class WindowsDevice : IDevice
    {
        private readonly IDeviceInformationInteractor _deviceInformationInteractor;

        public const string UPDATE_URL_KEY = "UpdateUrl";
        private const string VERSION_KEY = "ProductVersion";
        private const string RELEASE_DATE_KEY = "ReleaseDate";

        private const string ASSETS_DIR = "Assets";

        /// <summary>
        /// Cached device id so we don't have to regenerate an identical one each time.
        /// </summary>
        private string deviceId;

        public WindowsDevice(IDeviceInformationInteractor deviceInformationInteractor)
        {
            _deviceInformationInteractor = deviceInformationInteractor;
        }
        
        /// <inheritdoc />
        public string ProductVersion => ConfigurationManager.AppSettings.Get(VERSION_KEY) ?? "Not found";
        
        /// <inheritdoc />
        public string ClientReleaseDate => ConfigurationManager.AppSettings.Get(RELEASE_DATE_KEY) ?? "Not found";
        
        /// <inheritdoc />
        public string GetUpdateUrl(Region region)
        {
            // Regions in DCA_UPDATE_URLS come first, region "wszhy" has its own fixed address, and
            // every other region falls back to the UpdateUrl app setting.
            if (Regions.DCA_UPDATE_URLS.ContainsKey(region.Name))
            {
                return Regions.DCA_UPDATE_URLS[region.Name];
            }

            if (region.Name == "wszhy")
            {
                return "https://client-updates.example/";
            }
            
            // May return null when the setting is absent.
            return ConfigurationManager.AppSettings.Get(UPDATE_URL_KEY);
        }

        /// <inheritdoc />
        public string GetCustomUpdateUrl(Region region)
        {
            // Appends the text custom straight onto the update address with no separator added.
            // When no address is found, the result is null.
            return GetUpdateUrl(region) is string updateUrl ? updateUrl + "custom" : null;
        }

        /// <inheritdoc />
        public string Platform => "Windows";

        public string PlatformForCoBranding => Platform;

        public string PlatformAppName => "Windows";

        /// <inheritdoc />
        public string GetIp()
        {
            string result = null;
            try
            {
                // Takes the first IPv4 unicast address of the interfaces that are up, skipping
                // interfaces with no IPv4 address.
                result = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(nic => nic.OperationalStatus == OperationalStatus.Up)
                    .Select(nic =>
                    {
                        var ipProperties = nic.GetIPProperties();
                        // An interface whose properties or unicast list are null also gives null
                        // here, so the final FirstOrDefault skips it.
                        if (ipProperties == null)
                        {
                            return null;
                        }

                        var unicastAddresses = ipProperties.UnicastAddresses;
                        if (unicastAddresses == null)
                        {
                            return null;
                        }

                        return unicastAddresses
                            .FirstOrDefault(s => s.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)?.Address
                            .ToString();
                    })
                    .FirstOrDefault(ip => ip != null);
            }
            catch (NetworkInformationException ex)
            {
                // Only NetworkInformationException is caught. The result stays null and is then
                // reported as "Unknown".
                Log.Debug($"GetAllNetworkInterfaces fails: {ex}");
            }
            
            // Null, empty or whitespace results are all reported as "Unknown".
            if (!string.IsNullOrWhiteSpace(result))
            {
                return result;
            }
            
            return "Unknown";
        }

        /// <inheritdoc />
        public string GetSerialNumber()
        {
            string result = null;
            try
            {
                // Takes the physical address of the first interface that is up, in the order
                // GetAllNetworkInterfaces returns them, written as hex digits with no separators,
                // such as 00155D012A0B. If that first interface has no hardware address, the empty
                // string gives "Unknown"; later interfaces are not tried.
                result = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(nic => nic.OperationalStatus == OperationalStatus.Up)
                    .Select(nic => nic.GetPhysicalAddress().ToString())
                    .FirstOrDefault();
            }
            catch (NetworkInformationException ex)
            {
                Log.Debug($"GetAllNetworkInterfaces fails: {ex}");
            }
            
            if (!string.IsNullOrWhiteSpace(result))
            {
                return result;
            }
            
            return "Unknown";
        }

        /// <inheritdoc />
        public string GetDeviceUUID()
        {
            // Once set, the id is reused for the life of this instance. The fallback result is
            // stored too, so even "Unknown" is cached.
            if (deviceId != null)
            {
                return deviceId;
            }
            try
            {
                // Combines machine name, processor id, motherboard serial and system drive serial.
                // Any exception from these lookups switches to the network serial number.
                deviceId = new DeviceIdBuilder()
                    .AddMachineName()
                    .AddProcessorId()
                    .AddMotherboardSerialNumber()
                    .AddSystemDriveSerialNumber()
                    .ToString();
            }
            catch (Exception ex)
            {
                Log.Debug($"Falling back to get uuid from serial number due to: {ex}");
                deviceId = GetSerialNumber();
            }

            return deviceId;
        }

        /// <inheritdoc />
        public void LaunchUrl(string url)
        {
            ExecuteUrl(url);
        }

        /// <inheritdoc />
        public string BaseDirectory => AppDomain.CurrentDomain.BaseDirectory;

        /// <inheritdoc />
        public string AssetsDirectory => Path.Combine(BaseDirectory, ASSETS_DIR);

        /// <inheritdoc />
        public string AppDataFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Amazon Web Services", "Amazon WorkSpaces") + Path.DirectorySeparatorChar;

        private string _hostOSVersion;

        public static void ExecuteUrl(string url)
        {
            // UseShellExecute lets the shell open the URL with its registered handler. Exceptions
            // from Process.Start are not caught here.
            Process.Start(new ProcessStartInfo { FileName = url, UseShellExecute = true });
        }

        public string HostOS => "Windows";
        public string HostOSVersion
        {
            get
            {
                if(_hostOSVersion == null)
                {
                    // Built on first read, for example "[64 bit OS] 10.0.19045.0".
                    _hostOSVersion = (Environment.Is64BitOperatingSystem ? "[64 bit OS] " : "[32 bit OS] ")
                                    + Environment.OSVersion.Version;
                }
                return _hostOSVersion;
            }
        }


        private const string REGISTRY_PROXY_KEY = @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Internet Settings";
        private const string PROXY_ENABLE = "ProxyEnable";
        private const string PROXY_SERVER = "ProxyServer";
        private const string PROXY_OVERRIDE = "ProxyOverride";
        private const string AUTO_CONFIG_URL = "AutoConfigURL";
        private const string LOCAL = "<local>";
        private const string HTTPS = "https=";
        /// <see href="https://docs.microsoft.com/en-us/windows/desktop/wininet/wininet-proxy-settings-database"/>
        public Proxy Proxy
        {
            get
            {
                try
                {
                    var settings = new Proxy
                    {
                        Enabled = (int)Registry.GetValue(REGISTRY_PROXY_KEY, PROXY_ENABLE, 0) == 1
                    };

                    var proxyValue = (string)Registry.GetValue(REGISTRY_PROXY_KEY, PROXY_SERVER, null);
                    var proxyServers = proxyValue?.Split(';');
                    string address = null;
                    // With several entries, such as "http=p1:80;https=p2:443", the address is
                    // taken from the https= entry ("p2:443"), or is null if there is none. A
                    // single value such as "p1:8080" is used whole.
                    if (proxyServers != null && proxyServers.Length > 1)
                    {
                        address = proxyServers.FirstOrDefault(c => c.StartsWith(HTTPS, StringComparison.InvariantCultureIgnoreCase));
                        address = address?.Substring(HTTPS.Length);
                    }
                    else
                    {
                        address = proxyValue;
                    }
                    settings.Address = address;

                    var proxyOverride = (string)Registry.GetValue(REGISTRY_PROXY_KEY, PROXY_OVERRIDE, null);
                    var bypassLocal = false;
                    var proxies = proxyOverride?.Split(';');
                    // An override list that ends in the <local> entry sets BypassOnLocal and loses
                    // that text. For example, "*.corp;<local>" becomes "*.corp;", keeping the
                    // trailing semicolon.
                    if (proxies != null && proxies.Last() == LOCAL)
                    {
                        bypassLocal = true;
                        proxyOverride = proxyOverride.Substring(0, proxyOverride.Length - LOCAL.Length);
                    }
                    settings.BypassOnLocal = bypassLocal;
                    settings.BypassList = proxyOverride;

                    settings.AutoConfigURL = (string)Registry.GetValue(REGISTRY_PROXY_KEY, AUTO_CONFIG_URL, null);

                    return settings;
                }
                catch (Exception ex)
                {
                    // Any registry or cast failure is logged and gives Proxy.Empty instead of
                    // partly filled settings.
                    Log.Error($"Cannot retrieve system proxy - {ex}");
                    return Proxy.Empty;
                }
            }
        }

        public string GetVendorName()
        {
            return _deviceInformationInteractor.GetVendorName();
        }

        public string GetModelNumber()
        {
            return _deviceInformationInteractor.GetModelNumber();
        }
    }
}
