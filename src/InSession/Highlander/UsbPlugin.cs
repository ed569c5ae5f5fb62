/*
 * Extends PluginDetails for the USB-to-host channel. It asks the native plugin to refresh its
 * device list, then reads each device's four properties by index until one read fails.
 */
using System;
using System.Collections.Generic;
using WorkSpacesClient.Common.InSession.Plugins;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Protocol;

namespace WorkSpacesClient.Windows.InSession.Highlander
{
    public class UsbPlugin : PluginDetails
    {
        private enum UsbConfigureProperty
        {
            EnableDevice,
            DisableDevice,
            UpdateDeviceList
        }

        private enum UsbEnumerateProperty
        {
            GetDeviceName,
            GetDeviceClass,
            GetDeviceId,
            GetDeviceState
        }

        public UsbPlugin(PluginSummary pluginSummary) : base(pluginSummary)
        {
            // The base constructor derives PluginType from the summary's channel id, so any other
            // channel is rejected here.
            if (PluginType != PluginType.USBToHost)
            {
                throw new ArgumentException("USB Plugin created with incorrect channel");
            }
        }

        public List<UsbDevice> GetUsbDevices()
        {
            // Refreshes the native device list before enumeration, so indices refer to the current
            // set of devices.
            Configure(_thunk, (int) UsbConfigureProperty.UpdateDeviceList, "");

            var usbDevices = new List<UsbDevice>();

            var success = true;
            var loops = 0;
            var deviceName = "";
            var deviceClass = "";
            var deviceId = "";
            var deviceState = "";

            do
            {
                // The && chain stops at the first failed property read. A device is kept only when
                // all four reads succeed, and that failure also ends the loop.
                success = success && TryGetInfoForProperty(loops, UsbEnumerateProperty.GetDeviceName, out deviceName);
                success = success && TryGetInfoForProperty(loops, UsbEnumerateProperty.GetDeviceClass, out deviceClass);
                success = success && TryGetInfoForProperty(loops, UsbEnumerateProperty.GetDeviceId, out deviceId);
                success = success && TryGetInfoForProperty(loops, UsbEnumerateProperty.GetDeviceState, out deviceState);

                if (success)
                {
                    var usbDevice = new UsbDevice(deviceName, deviceClass, deviceId, deviceState);
                    Log.Debug($"USB Device: [{usbDevice.Name}] [{usbDevice.Id} [{usbDevice.DeviceClass}] [{usbDevice.State}]");

                    // Insecure hubs are not being redirected to the fleet so don't return them back to the client so they appear in the UI.
                    // A DeviceType of PRODUCT is what we send to the fleet and is the only device we want to not have show up in the UI.
                    if (usbDevice.DeviceType != RedirectedDeviceType.PRODUCT)
                    {
                        usbDevices.Add(usbDevice);
                    }

                    // The index advances only after a full read. For example, with two devices,
                    // indices 0 and 1 succeed, index 2 fails, and the loop stops.
                    loops++;
                }
            } while (success);

            return usbDevices;
        }

        private bool TryGetInfoForProperty(int index, UsbEnumerateProperty property, out string value)
        {
            // Converts the enum value to the int property code that the base enumerate call
            // expects.
            return TryGetInfoForProperty(index, (int)property, out value);
        }
    }
}
