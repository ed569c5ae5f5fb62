/*
 * Lists and toggles the devices that the current session's channel plugins can redirect. USB
 * devices go through the USB plugin; audio and video inputs go through their own plugins. An
 * in-memory set of type-qualified keys records each redirection a plugin accepted, and new device
 * lists read that set back into each device's state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.UseCases.DesktopDeviceRedirectionUseCase;
using WorkSpacesClient.Windows.InSession.Highlander;

namespace WorkSpacesClient.Windows.UseCases.DesktopDeviceRedirectionUseCase
{
    /// <summary>
    /// The devices of the current WSP session's channel plugins: USB devices through the USB
    /// plugin, audio and video inputs through theirs. Remembers which devices it redirected.
    /// </summary>
    public class SessionRedirectableDevices : IRedirectableDevices
    {
        /// <summary>
        /// The relative path is joined to the application's base directory.
        /// </summary>
        private const string DriverSetup = @"Drivers\UsbRedirectionSetup.exe";

        private readonly ProtocolManager _protocolManager;
        /// <summary>
        /// Holds keys built by Key and lives only as long as this object.
        /// </summary>
        private readonly HashSet<string> _redirected = new HashSet<string>();

        public SessionRedirectableDevices(ProtocolManager protocolManager)
        {
            _protocolManager = protocolManager;
        }

        /// <summary>
        /// Null when there is no session protocol of that adapter type or it has no loader, so
        /// every member checks it.
        /// </summary>
        private HighlanderPluginLoader Plugins => (_protocolManager.Protocol as WindowsHighlanderProtocolAdapter)?.PluginLoader;

        public bool IsDriverInstalled => Plugins?.USBRemoterPlugin != null;

        public async Task<List<DeviceRedirectionDTO>> GetDevicesAsync()
        {
            var devices = new List<DeviceRedirectionDTO>();
            var plugins = Plugins;
            if (plugins == null)
            {
                // With no session there are no devices.
                return devices;
            }

            // USB devices keep their own reported type; a missing USB plugin contributes none.
            devices.AddRange((plugins.USBRemoterPlugin?.GetUsbDevices() ?? new List<Common.InSession.Plugins.UsbDevice>())
                .Select(d => ToDto(d.Id, d.Name, d.DeviceType)));
            // A slot fixes the type of its devices, and a plugin that is not a PluginDetails is
            // skipped.
            foreach (var (plugin, type) in new[] { (plugins.AudioInPlugin, RedirectedDeviceType.Audio), (plugins.VideoInPlugin, RedirectedDeviceType.Video) })
            {
                if (plugin is PluginDetails details)
                {
                    // Audio devices are fetched and awaited before video devices.
                    devices.AddRange((await details.GetDevices()).Select(d => ToDto(d.Id, d.Name, type)));
                }
            }

            return devices;
        }

        public bool SetRedirection(DeviceRedirectionDTO device)
        {
            var plugins = Plugins;
            var key = Key(device.DeviceUniqueID, device.DeviceType);
            bool accepted;
            switch (device.DeviceType)
            {
                case RedirectedDeviceType.Audio:
                case RedirectedDeviceType.Video:
                    var plugin = (device.DeviceType == RedirectedDeviceType.Audio ? plugins?.AudioInPlugin : plugins?.VideoInPlugin) as PluginDetails;
                    // Turning redirection off needs no plugin call and is accepted whenever the
                    // plugin exists. Turning it on depends on UseDevice.
                    accepted = plugin != null && (!device.DeviceRedirectToRemote || plugin.UseDevice(device.DeviceUniqueID));
                    break;
                // Every type other than audio and video goes to the USB plugin.
                default:
                    var usb = plugins?.USBRemoterPlugin;
                    accepted = usb != null && (device.DeviceRedirectToRemote ? usb.EnableUsbDevice(device.DeviceUniqueID) : usb.DisableUsbDevice(device.DeviceUniqueID));
                    break;
            }

            // Example: turning on Audio "mic1" and having it accepted adds "Audio:mic1". An
            // accepted turn-off removes it, and a refusal leaves the set unchanged.
            if (accepted && device.DeviceRedirectToRemote)
            {
                _redirected.Add(key);
            }
            else if (accepted)
            {
                _redirected.Remove(key);
            }

            return accepted;
        }

        /// <summary>
        /// Starts the USB redirection driver's setup, shipped beside the client, with the
        /// administrator rights a driver needs.
        /// </summary>
        public void InstallDriver()
        {
            var setup = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DriverSetup);
            Log.Info($"Starting the USB redirection driver setup {setup}");
            // The "runas" verb with the shell asks for elevation; if the prompt is declined,
            // Process.Start throws.
            Process.Start(new ProcessStartInfo(setup) { Verb = "runas", UseShellExecute = true });
        }

        /// <summary>
        /// Useable is always true. The redirect flag comes from the remembered set, not from the
        /// plugin.
        /// </summary>
        private DeviceRedirectionDTO ToDto(string id, string name, RedirectedDeviceType type) => new DeviceRedirectionDTO
        {
            DeviceUniqueID = id,
            DeviceFriendlyName = name,
            DeviceType = type,
            DeviceRedirectToRemote = _redirected.Contains(Key(id, type)),
            Useable = true
        };

        /// <summary>
        /// The type prefix keeps equal ids of different kinds apart, so "Audio:cam" differs from
        /// "Video:cam".
        /// </summary>
        private static string Key(string id, RedirectedDeviceType type) => $"{type}:{id}";
    }
}
