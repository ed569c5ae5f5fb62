/*
 * Converts between the session's Topology list and a packed native array of fixed-size records.
 * Both directions use the same field offsets (0, 4, 8, 12, 16) and the same stride,
 * NativeTopologyArray.RecordSize, so a list written and then read back keeps its areas and
 * rotations.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using WorkSpacesClient.Binding.Windows.PCoIP;
using WorkSpacesClient.Common.Protocol;

namespace WorkSpacesClient.Windows.InSession.Screen
{
    /// <summary>
    /// Converts display layouts to and from the PCoIP client's records (x, y, width, height,
    /// rotation: 32-bit integers).
    /// </summary>
    public static class TopologyCallbackMapper
    {
        public static NativeTopologyArray MapTopologiesToPcoip(List<Topology> topologies)
        {
            // Records lie back to back: record i starts i × RecordSize bytes after Pointer, so
            // record 2 starts at 2 × RecordSize.
            var array = new NativeTopologyArray(topologies.Count);
            for (var i = 0; i < topologies.Count; i++)
            {
                var record = array.Pointer + i * NativeTopologyArray.RecordSize;
                var area = topologies[i].ScreenArea;
                Marshal.WriteInt32(record, 0, area.X);
                Marshal.WriteInt32(record, 4, area.Y);
                Marshal.WriteInt32(record, 8, area.Width);
                Marshal.WriteInt32(record, 12, area.Height);
                // The rotation is cast to int to fill the 32-bit slot at offset 16.
                Marshal.WriteInt32(record, 16, (int)MapRotationToPcoipRotation(topologies[i].Rotation));
            }

            return array;
        }

        public static List<Topology> MapPointerToTopologies(uint count, IntPtr topologies)
        {
            // A count of zero gives an empty list. A count above int.MaxValue turns negative in
            // the cast, and Enumerable.Range then throws ArgumentOutOfRangeException.
            return Enumerable.Range(0, (int)count)
                .Select(i => topologies + i * NativeTopologyArray.RecordSize)
                .Select(record => new Topology
                {
                    ScreenArea = new Rectangle(Marshal.ReadInt32(record, 0), Marshal.ReadInt32(record, 4),
                        Marshal.ReadInt32(record, 8), Marshal.ReadInt32(record, 12)),
                    Rotation = Marshal.ReadInt32(record, 16) == (int)NativeRotation.PCOIP_ROTATION_PORTRAIT
                        ? ScreenRotation.Portrait
                        : ScreenRotation.Landscape
                })
                .ToList();
        }

        public static NativeRotation MapRotationToPcoipRotation(ScreenRotation rotation)
        {
            // Every rotation other than Portrait is sent as landscape.
            return rotation == ScreenRotation.Portrait ? NativeRotation.PCOIP_ROTATION_PORTRAIT : NativeRotation.PCOIP_ROTATION_LANDSCAPE;
        }
    }
}
