using System;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Windows.InSession.Mouse
{
    /// <summary>
    /// A cursor shape sent by the desktop. Image data (and masked data of AND depth 32) holds
    /// Width x Height BGRA pixels; masked data of AND depth 1 holds the AND plane then the XOR
    /// plane, one bit per pixel, rows of (Width + 7) / 8 bytes, both top-down.
    /// </summary>
    public class ShapeData
    {
        public ShapeData()
        {
        }

        public ShapeData(ShapeData shape)
        {
            (ShapeDataType, Width, Height, HotspotX, HotspotY, AndDepth, Data) =
                (shape.ShapeDataType, shape.Width, shape.Height, shape.HotspotX, shape.HotspotY, shape.AndDepth, shape.Data);
        }

        public ShapeDataType ShapeDataType { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public int HotspotX { get; set; }

        public int HotspotY { get; set; }

        public int AndDepth { get; set; }

        public byte[] Data { get; set; }

        // A cursor file holds at most 256 x 256 pixels, with the hotspot inside them.
        public bool IsValid() =>
            Data != null && Width > 0 && Height > 0 && Width <= 256 && Height <= 256
            && HotspotX >= 0 && HotspotX < Width && HotspotY >= 0 && HotspotY < Height
            && Data.Length == (ShapeDataType == ShapeDataType.Masked && AndDepth == 1 ? 2 * Height * ((Width + 7) / 8) : Width * Height * 4);

        public void LogCursor() => Log.Verbose($"Cursor data: {BitConverter.ToString(Data ?? new byte[0])}");

        public void LogCursorSummary() =>
            Log.Verbose($"Cursor {ShapeDataType} {Width}x{Height}, hotspot {HotspotX},{HotspotY}, AND depth {AndDepth}, {Data?.Length ?? 0} bytes");
    }
}
