using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Windows.InSession.Mouse
{
    /// <summary>
    /// Turns the desktop's cursor shapes into cursors: each shape becomes a cursor file (one
    /// image: header, XOR plane, AND plane, rows bottom-up) whose image is handed to the system.
    /// A shape seen before reuses its handle, so the process holds one handle per shape.
    /// </summary>
    public static class CursorManager
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ICONDIRENTRY
        {
            public byte Width, Height, ColorCount, Reserved;
            public ushort HotspotX, HotspotY;
            public uint BytesInRes, ImageOffset;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct BitmapInfoHeader
        {
            public uint Size;
            public int Width, Height;
            public ushort Planes, BitCount;
            public uint Compression, SizeImage;
            public int XPelsPerMeter, YPelsPerMeter;
            public uint ClrUsed, ClrImportant;
        }

        private const int IconDirSize = 6;
        private static readonly int EntrySize = Marshal.SizeOf<ICONDIRENTRY>();
        private static readonly int HeaderSize = Marshal.SizeOf<BitmapInfoHeader>();
        // Black and white, the palette of a monochrome image.
        private static readonly byte[] MonochromePalette = { 0, 0, 0, 0, 255, 255, 255, 0 };
        private static readonly Dictionary<string, IntPtr> KnownCursors = new Dictionary<string, IntPtr>();

        public static Cursor CreateImageCursor(ShapeData shape) => ToCursor(BuildImageCursor(shape));

        public static Cursor CreateMaskedCursor(MaskedShapeData shape) => ToCursor(BuildMaskedCursor(shape));

        // 32-bit image: the XOR plane is the pixels; the AND plane masks the fully transparent ones.
        public static CursorImage BuildImageCursor(ShapeData shape)
        {
            int width = shape.Width, height = shape.Height, stride = width * 4, maskStride = MaskStride(width);
            var xor = new byte[stride * height];
            var and = new byte[maskStride * height];
            for (var y = 0; y < height; y++)
            {
                Buffer.BlockCopy(shape.Data, y * stride, xor, (height - 1 - y) * stride, stride);
                for (var x = 0; x < width; x++)
                {
                    if (shape.Data[y * stride + x * 4 + 3] == 0)
                    {
                        and[(height - 1 - y) * maskStride + x / 8] |= (byte)(0x80 >> (x % 8));
                    }
                }
            }

            return Build(shape, 32, xor, and);
        }

        public static CursorImage BuildMaskedCursor(MaskedShapeData shape)
        {
            var sourceStride = shape.ApplyEdgeBuffer ? (shape.Width + 7) / 8 : MaskStride(shape.Width);
            return Build(shape, 1, ToBitmapRows(shape.XorData, sourceStride, shape.Width, shape.Height),
                ToBitmapRows(shape.AndData, sourceStride, shape.Width, shape.Height));
        }

        public static byte[] ToCursorFile(CursorImage image)
        {
            using (var stream = new MemoryStream())
            {
                stream.Write(new byte[] { 0, 0, 2, 0, 1, 0 }, 0, IconDirSize); // reserved, type 2 = cursor, 1 image
                Write(stream, image.IconEntry);
                Write(stream, image.BitmapInfoHeader);
                if (image.BitmapInfoHeader.BitCount == 1)
                {
                    stream.Write(MonochromePalette, 0, MonochromePalette.Length);
                }

                stream.Write(image.XorData, 0, image.XorData.Length);
                stream.Write(image.AndData, 0, image.AndData.Length);
                return stream.ToArray();
            }
        }

        // A bitmap row of 1-bit pixels takes whole 4-byte units.
        private static int MaskStride(int width) => (width + 31) / 32 * 4;

        private static byte[] ToBitmapRows(byte[] plane, int sourceStride, int width, int height)
        {
            var stride = MaskStride(width);
            var rows = new byte[stride * height];
            for (var y = 0; y < height; y++)
            {
                Buffer.BlockCopy(plane, y * sourceStride, rows, (height - 1 - y) * stride, Math.Min(sourceStride, stride));
            }

            return rows;
        }

        private static CursorImage Build(ShapeData shape, ushort bitCount, byte[] xor, byte[] and)
        {
            var header = new BitmapInfoHeader
            {
                Size = (uint)HeaderSize,
                Width = shape.Width,
                // The height covers both planes.
                Height = shape.Height * 2,
                Planes = 1,
                BitCount = bitCount,
                SizeImage = (uint)(xor.Length + and.Length)
            };
            var palette = bitCount == 1 ? MonochromePalette.Length : 0;
            var entry = new ICONDIRENTRY
            {
                // 0 stands for 256.
                Width = (byte)shape.Width,
                Height = (byte)shape.Height,
                HotspotX = (ushort)shape.HotspotX,
                HotspotY = (ushort)shape.HotspotY,
                BytesInRes = (uint)(HeaderSize + palette + xor.Length + and.Length),
                ImageOffset = (uint)(IconDirSize + EntrySize)
            };
            return new CursorImage(entry, header, new CursorImageDetails(and, xor, shape.Width, shape.Height));
        }

        private static void Write<T>(Stream stream, T value) where T : struct
        {
            var bytes = new byte[Marshal.SizeOf<T>()];
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(value, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }

            stream.Write(bytes, 0, bytes.Length);
        }

        // The system takes a cursor's image as a resource: the hotspot, then the file's image (a
        // cursor read from the file as a stream would lose its colours).
        private static Cursor ToCursor(CursorImage image)
        {
            var entry = image.IconEntry;
            var resource = new byte[4 + entry.BytesInRes];
            BitConverter.GetBytes(entry.HotspotX).CopyTo(resource, 0);
            BitConverter.GetBytes(entry.HotspotY).CopyTo(resource, 2);
            Buffer.BlockCopy(ToCursorFile(image), (int)entry.ImageOffset, resource, 4, (int)entry.BytesInRes);
            var key = Convert.ToBase64String(resource);
            lock (KnownCursors)
            {
                if (!KnownCursors.TryGetValue(key, out var handle))
                {
                    handle = CreateIconFromResourceEx(resource, resource.Length, false, 0x00030000, image.Width, image.Height, 0);
                    if (handle == IntPtr.Zero)
                    {
                        Log.Warning($"The system refused a {image.Width}x{image.Height} cursor; the arrow is used");
                        return System.Windows.Forms.Cursors.Arrow;
                    }

                    KnownCursors[key] = handle;
                }

                return new Cursor(handle);
            }
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr CreateIconFromResourceEx(byte[] presbits, int dwResSize, bool fIcon, int dwVer, int cxDesired, int cyDesired, int flags);
    }
}
