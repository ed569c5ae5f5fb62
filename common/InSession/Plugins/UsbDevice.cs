/*
 * Keeps what a USB plugin reports about one device and works out, once in the constructor, which
 * redirected-device type its class string means. The class is normalised before matching, so
 * spelling variants and hexadecimal codes with or without a 0x prefix reach the same type.
 */
using WorkSpacesClient.Common.Protocol;

namespace WorkSpacesClient.Common.InSession.Plugins
{
    /// <summary>
    /// A USB device the USB plugin reports. Its type comes from the USB class (a class name or a
    /// hexadecimal class code); hubs are PRODUCT, which is never offered to the user.
    /// </summary>
    public class UsbDevice
    {
        public UsbDevice(string name, string deviceClass, string id, string state)
        {
            Name = name;
            DeviceClass = deviceClass;
            Id = id;
            State = state;
            DeviceType = ToDeviceType(deviceClass);
        }

        public string Name { get; }

        public string DeviceClass { get; }

        public string Id { get; }

        public string State { get; }

        public RedirectedDeviceType DeviceType { get; }

        private static RedirectedDeviceType ToDeviceType(string deviceClass)
        {
            // A null class becomes empty and falls to Other; case and every space are removed, so
            // " Mass Storage " becomes "massstorage".
            var value = (deviceClass ?? string.Empty).Trim().ToLowerInvariant().Replace(" ", string.Empty);
            // This runs after lower-casing, so "0X0E" and "0x0e" both reduce to "0e" and map to
            // Video.
            if (value.StartsWith("0x"))
            {
                value = value.Substring(2);
            }

            switch (value)
            {
                case "01":
                case "audio":
                    return RedirectedDeviceType.Audio;
                case "0e":
                case "video":
                    return RedirectedDeviceType.Video;
                case "08":
                case "massstorage":
                case "storage":
                    return RedirectedDeviceType.Storage;
                case "06":
                case "image":
                case "stillimage":
                case "scanner":
                    return RedirectedDeviceType.Scanner;
                case "0b":
                case "smartcard":
                    return RedirectedDeviceType.Smartcard;
                case "09":
                case "hub":
                case "product":
                    return RedirectedDeviceType.PRODUCT;
                // Any class not listed, such as "03", maps to Other.
                default:
                    return RedirectedDeviceType.Other;
            }
        }
    }
}
