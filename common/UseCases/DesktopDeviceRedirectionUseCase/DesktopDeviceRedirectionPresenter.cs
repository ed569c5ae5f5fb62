/*
 * Drives the device-redirection view. At start it subscribes to the USB watcher and lists the
 * devices, then lists them again on every watcher change, and each listing replaces the remembered
 * list. UpdateDeviceRedirectionState compares the user's list against that remembered list to find
 * the flipped redirect flags. Redirection changes and driver installs go to IRedirectableDevices,
 * and their failures are only logged. Dispose unsubscribes and stops the watcher before the base
 * dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Common.UseCases.DesktopDeviceRedirectionUseCase
{
    /// <summary>
    /// Lists the devices the session's plugins report (again whenever a USB device comes or
    /// goes) and redirects, or stops redirecting, the ones the user changed.
    /// </summary>
    public class DesktopDeviceRedirectionPresenter : PresenterBase<IDesktopDeviceRedirectionPresenterOutput>, IDesktopDeviceRedirectionPresenterInput
    {
        private readonly IUsbDevicesWatcher _usbDevicesWatcher;
        private readonly IRedirectableDevices _devices;
        /// <summary>
        /// The devices last shown. A device counts as changed only if one here has the same unique
        /// ID and type, so a device not listed at the last refresh is skipped.
        /// </summary>
        private List<DeviceRedirectionDTO> _listed = new List<DeviceRedirectionDTO>();

        public DesktopDeviceRedirectionPresenter(IUsbDevicesWatcher usbDevicesWatcher, IRedirectableDevices devices)
        {
            _usbDevicesWatcher = usbDevicesWatcher;
            _devices = devices;
        }

        public override async Task BeginUseCase()
        {
            // Subscribing before Start means no change the watcher reports once started is missed.
            _usbDevicesWatcher.DeviceListChanged += RefreshAsync;
            _usbDevicesWatcher.Start();
            await RefreshAsync();
        }

        private async Task RefreshAsync()
        {
            List<DeviceRedirectionDTO> devices;
            try
            {
                devices = await _devices.GetDevicesAsync();
            }
            catch (Exception ex)
            {
                Log.Warning($"The session's devices could not be listed: {ex.Message}");
                return;
            }

            // The device call is awaited, so a refresh can finish after Dispose; the view is then
            // left untouched.
            if (IsDisposed)
            {
                return;
            }

            _listed = devices;
            Output.PopulateDeviceList(devices);
            Output.ShowDeviceDriverInstallUi(!_devices.IsDriverInstalled);
        }

        public void UpdateDeviceRedirectionState(List<DeviceRedirectionDTO> deviceList)
        {
            // Devices are given back before others are taken, so that a video input can move
            // from one camera to another.
            var changed = deviceList
                .Where(d => _listed.Any(l => l.DeviceUniqueID == d.DeviceUniqueID && l.DeviceType == d.DeviceType && l.DeviceRedirectToRemote != d.DeviceRedirectToRemote))
                .OrderBy(d => d.DeviceRedirectToRemote);
            // _listed stays as last refreshed, so the same change is sent again on a later call
            // until a refresh lists the new state.
            foreach (var device in changed)
            {
                if (!_devices.SetRedirection(device))
                {
                    Log.Warning($"The plugin refused to {(device.DeviceRedirectToRemote ? "redirect" : "give back")} {device.DeviceFriendlyName}");
                }
            }
        }

        public void InstallDriver()
        {
            try
            {
                _devices.InstallDriver();
            }
            catch (Exception ex)
            {
                Log.Warning($"The device driver could not be installed: {ex.Message}");
            }

            // The install prompt follows the driver's state afterwards, whether or not the install
            // threw.
            Output.ShowDeviceDriverInstallUi(!_devices.IsDriverInstalled);
        }

        public override void Dispose()
        {
            _usbDevicesWatcher.DeviceListChanged -= RefreshAsync;
            _usbDevicesWatcher.Stop();
            base.Dispose();
        }
    }
}
