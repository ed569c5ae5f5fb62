/*
 * Turns the pointers the PCoIP client passes with its cursor callbacks into managed values. Each
 * method reads native memory at the pointer through Marshal and returns a new value, and none of
 * them keeps state between calls.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using WorkSpacesClient.Windows.InSession.Mouse;

namespace WorkSpacesClient.Windows.InSession.Pcoip
{
    /// <summary>
    /// Reads the PCoIP client's cursor reports: a shape record, a visibility flag or a location
    /// (32-bit integers).
    /// </summary>
    public static class PCoIPCursorCallbackMapper
    {
        /// <summary>
        /// Sequential layout keeps the fields in declared order, so PtrToStructure reads each one
        /// at the native record's offset; reordering them would misread every value.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct NativeCursorShape
        {
            public int shape_type; // 0 image, 1 masked
            public int width, height, hotspot_x, hotspot_y, and_depth, data_size;
            public IntPtr data;
        }

        public static ShapeData MapPointerToShapeData(IntPtr data)
        {
            var shape = Marshal.PtrToStructure<NativeCursorShape>(data);
            // A negative data_size gives an empty array, so Data is empty rather than the
            // allocation throwing.
            var bytes = new byte[System.Math.Max(shape.data_size, 0)];
            // With a null data pointer the array stays zero-filled at data_size bytes.
            if (shape.data != IntPtr.Zero)
            {
                Marshal.Copy(shape.data, bytes, 0, bytes.Length);
            }

            // Any shape_type other than 1, not just 0, becomes Image.
            return new ShapeData
            {
                ShapeDataType = shape.shape_type == 1 ? ShapeDataType.Masked : ShapeDataType.Image,
                Width = shape.width,
                Height = shape.height,
                HotspotX = shape.hotspot_x,
                HotspotY = shape.hotspot_y,
                AndDepth = shape.and_depth,
                Data = bytes
            };
        }

        public static bool MapPointerToVisibility(IntPtr data)
        {
            // Any nonzero value counts as visible.
            return Marshal.ReadInt32(data) != 0;
        }

        public static Point MapPointerToCursorLocation(IntPtr data)
        {
            // X is read at offset 0 and Y at offset 4.
            return new Point(Marshal.ReadInt32(data, 0), Marshal.ReadInt32(data, 4));
        }
    }
}
