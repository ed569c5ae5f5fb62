// Stand-in for DeviceId's Windows components (not served; the core DeviceId 6.11.0 is): the
// processor id, the motherboard serial number and the serial number of the disk that holds the
// system drive, each read through WMI (Windows only) when the id is built.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using DeviceId.Components;

namespace DeviceId
{
    public static class WindowsDeviceIdBuilderExtensions
    {
        public static DeviceIdBuilder AddProcessorId(this DeviceIdBuilder builder)
        {
            return builder.AddComponent("ProcessorId", new DeviceIdComponent(
                () => Join(Query("SELECT ProcessorId FROM Win32_Processor"), "ProcessorId")));
        }

        public static DeviceIdBuilder AddMotherboardSerialNumber(this DeviceIdBuilder builder)
        {
            return builder.AddComponent("MotherboardSerialNumber", new DeviceIdComponent(
                () => Join(Query("SELECT SerialNumber FROM Win32_BaseBoard"), "SerialNumber")));
        }

        /// <summary>
        /// Follows the system drive (e.g. C:) to its partitions and from them to the physical disks.
        /// </summary>
        public static DeviceIdBuilder AddSystemDriveSerialNumber(this DeviceIdBuilder builder)
        {
            return builder.AddComponent("SystemDriveSerialNumber", new DeviceIdComponent(() =>
            {
                var drive = Environment.GetEnvironmentVariable("SystemDrive");
                var disks = Query($"ASSOCIATORS OF {{Win32_LogicalDisk.DeviceID='{drive}'}} WHERE AssocClass = Win32_LogicalDiskToPartition")
                    .SelectMany(partition => Query($"ASSOCIATORS OF {{Win32_DiskPartition.DeviceID='{partition["DeviceID"]}'}} WHERE AssocClass = Win32_DiskDriveToDiskPartition"));
                return Join(disks, "SerialNumber");
            }));
        }

        private static List<ManagementBaseObject> Query(string query)
        {
            using (var searcher = new ManagementObjectSearcher(query))
            {
                return searcher.Get().Cast<ManagementBaseObject>().ToList();
            }
        }

        private static string Join(IEnumerable<ManagementBaseObject> objects, string property)
        {
            return string.Join(",", objects
                .Select(o => o[property]?.ToString().Trim())
                .Where(value => !string.IsNullOrEmpty(value)));
        }
    }
}
