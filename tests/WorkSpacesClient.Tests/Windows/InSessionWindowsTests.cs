/*
 * Checks the Windows in-session translation rules: key-code mapping, building cursor files from
 * remote pointer shapes, passing monitor layouts and PCoIP callback reports through unmanaged
 * memory, and the pointer events sent to the protocol adapter. The cursor tests read bytes at
 * offsets of the standard CUR layout. That layout is a 6-byte header, one 16-byte directory entry,
 * a 40-byte bitmap header at 22, and pixel data from 62.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using WorkSpacesClient.Binding.Windows.PCoIP;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;
using WorkSpacesClient.Windows.InSession.Keyboard;
using WorkSpacesClient.Windows.InSession.Mouse;
using WorkSpacesClient.Windows.InSession.Pcoip;
using WorkSpacesClient.Windows.InSession.Screen;
using Xunit;

namespace WorkSpacesClient.Tests.Windows
{
    // The in-session rules of the Windows side that need no window.
    public class InSessionWindowsTests
    {
        [Fact]
        public void KeysGetTheirScanCodesAndExtendedFlagsBothWays()
        {
            Assert.Equal((0x3Au, false), (KeyboardMap.MapVirtualKeyToScanCode(0x14), KeyboardMap.IsExtendedVirtualKey(0x14)));
            Assert.Equal((0x45u, true), (KeyboardMap.MapVirtualKeyToScanCode(0x90), KeyboardMap.IsExtendedVirtualKey(0x90)));
            // Left and right Control (0xA2, 0xA3) share scan code 0x1D, and only the extended flag
            // tells them apart.
            Assert.Equal((0x1Du, false), (KeyboardMap.MapVirtualKeyToScanCode(0xA2), KeyboardMap.IsExtendedVirtualKey(0xA2)));
            Assert.Equal((0x1Du, true), (KeyboardMap.MapVirtualKeyToScanCode(0xA3), KeyboardMap.IsExtendedVirtualKey(0xA3)));
            // The reverse map needs the flag for the same reason: scan code 0x53 gives 0x2E when
            // extended and 0x6E when not.
            Assert.Equal(0x2E, KeyboardMap.MapScanCodeToVirtualKey(0x53, true));
            Assert.Equal(0x6E, KeyboardMap.MapScanCodeToVirtualKey(0x53, false));
            Assert.Equal(0xA2, KeyboardMap.MapScanCodeToVirtualKey(0x1D, false));
        }

        [Fact]
        public void AnImageShapeBecomesABottomUpCursorFileThatMasksTransparentPixels()
        {
            // Row 0: red, transparent; row 1: green, blue.
            var shape = new ShapeData
            {
                ShapeDataType = ShapeDataType.Image, Width = 2, Height = 2, HotspotX = 1, AndDepth = 32,
                Data = new byte[] { 0, 0, 255, 255, 0, 0, 0, 0, 0, 255, 0, 255, 255, 0, 0, 255 }
            };

            var file = CursorManager.ToCursorFile(CursorManager.BuildImageCursor(shape));

            Assert.True(shape.IsValid());
            // Reserved 0, type 2 for a cursor, one image, then the entry: width 2, height 2, no
            // palette, and the hotspot at (1, 0).
            Assert.Equal(new byte[] { 0, 0, 2, 0, 1, 0, 2, 2, 0, 0, 1, 0, 0, 0 }, file.Take(14));
            Assert.Equal(22, BitConverter.ToInt32(file, 18));
            // The bitmap height is 4, twice the 2 rows, because the colour rows and the AND mask
            // rows are stored together.
            Assert.Equal(4, BitConverter.ToInt32(file, 22 + 8));
            Assert.Equal(32, BitConverter.ToInt16(file, 22 + 14));
            // Rows are bottom-up, so row 1 (green, blue) comes first, followed by red and the zero
            // bytes of the transparent pixel.
            Assert.Equal(new byte[] { 0, 255, 0, 255, 255, 0, 0, 255, 0, 0, 255, 255, 0, 0, 0, 0 }, file.Skip(62).Take(16));
            // The AND mask uses 1 bit per pixel, with rows padded to 4 bytes and stored bottom-up.
            // Row 1 is all opaque; in row 0, 0x40 sets the second pixel's bit and so masks the
            // transparent pixel.
            Assert.Equal(new byte[] { 0, 0, 0, 0, 0x40, 0, 0, 0 }, file.Skip(78));
        }

        [Fact]
        public void AMaskedShapeKeepsItsPlanesWithRowsPaddedToTheBitmapRowSize()
        {
            // 9 x 2 pixels: two 2-byte rows per plane, AND plane first.
            var shape = new ShapeData
            {
                ShapeDataType = ShapeDataType.Masked, Width = 9, Height = 2, HotspotY = 1, AndDepth = 1,
                Data = new byte[] { 0xFF, 0x80, 0x00, 0x00, 0x01, 0x00, 0xAA, 0x80 }
            };
            // Each 9-pixel row needs 2 bytes at 1 bit per pixel, so each plane is 4 bytes.
            var masked = new MaskedShapeData(shape) { AndData = shape.Data.Take(4).ToArray(), XorData = shape.Data.Skip(4).ToArray(), ApplyEdgeBuffer = true };

            var file = CursorManager.ToCursorFile(CursorManager.BuildMaskedCursor(masked));

            Assert.True(shape.IsValid());
            // One byte short fails the length check, and HotspotY 2 lies outside rows 0 and 1.
            Assert.False(new ShapeData(shape) { Data = shape.Data.Skip(1).ToArray() }.IsValid());
            Assert.False(new ShapeData(shape) { HotspotY = 2 }.IsValid());
            Assert.Equal(1, BitConverter.ToInt16(file, 22 + 14));
            // A 1-bit bitmap carries a two-entry colour table after its header: black, then white.
            Assert.Equal(new byte[] { 0, 0, 0, 0, 255, 255, 255, 0 }, file.Skip(62).Take(8));
            // In the file the XOR plane comes before the AND plane, each bottom-up with 2-byte
            // rows padded to 4.
            Assert.Equal(new byte[] { 0xAA, 0x80, 0, 0, 0x01, 0x00, 0, 0, 0x00, 0x00, 0, 0, 0xFF, 0x80, 0, 0 }, file.Skip(70));
        }

        [Fact]
        public void ALayoutSurvivesTheRoundTripThroughThePcoipRecords()
        {
            // The second monitor reaches above the first one's top edge (negative Y) and is
            // rotated, so both the sign and the rotation must survive.
            var layout = new List<Topology>
            {
                new Topology { ScreenArea = new Rectangle(0, 0, 1920, 1080), Rotation = ScreenRotation.Landscape },
                new Topology { ScreenArea = new Rectangle(1920, -200, 1080, 1920), Rotation = ScreenRotation.Portrait }
            };

            var records = TopologyCallbackMapper.MapTopologiesToPcoip(layout);
            var read = TopologyCallbackMapper.MapPointerToTopologies((uint)layout.Count, records.Pointer);

            Assert.Equal(layout.Select(t => (t.ScreenArea, t.Rotation)), read.Select(t => (t.ScreenArea, t.Rotation)));
        }

        [Fact]
        public void ThePcoipKeyboardAndCursorReportsAreRead()
        {
            // Test memory, left to the process.
            var memory = Marshal.AllocHGlobal(64);
            var pixels = Marshal.AllocHGlobal(8);
            // 0b1010 sets bits 1 and 3, which come back as NumLock and Kana; bits 0 and 2,
            // CapsLock and ScrollLock, stay clear.
            Marshal.StructureToPtr(new NativeKeyboardState { locks_is_valid = 1, locks = 0b1010 }, memory, false);
            var locks = PcoipKeyboardStateMapper.MapFrom(PcoipKeyboardStateMapper.MapFrom(memory));
            Assert.Equal((false, true, false, true), (locks.CapsLock, locks.NumLock, locks.ScrollLock, locks.Kana));

            Marshal.Copy(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, 0, pixels, 8);
            // One block serves three reports read from different starts: the shape from the start,
            // the location from +4 (2, 1) and the visibility from +16 (0, hidden).
            foreach (var (offset, value) in new[] { (0, 0), (4, 2), (8, 1), (12, 1), (16, 0), (20, 32), (24, 8) })
            {
                Marshal.WriteInt32(memory, offset, value);
            }

            // The pixel pointer follows seven 4-byte fields ending at 28. An 8-byte pointer is
            // aligned to 32 instead.
            Marshal.WriteIntPtr(memory, IntPtr.Size == 8 ? 32 : 28, pixels);
            var shape = PCoIPCursorCallbackMapper.MapPointerToShapeData(memory);
            Assert.Equal((ShapeDataType.Image, 2, 1, 1, 32), (shape.ShapeDataType, shape.Width, shape.Height, shape.HotspotX, shape.AndDepth));
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, shape.Data);
            Assert.True(shape.IsValid());
            Assert.Equal(new Point(2, 1), PCoIPCursorCallbackMapper.MapPointerToCursorLocation(memory + 4));
            Assert.False(PCoIPCursorCallbackMapper.MapPointerToVisibility(memory + 16));
        }

        [Fact]
        public void PointerEventsCarryTheButtonsHeldAndTheWheelOnlyOnItsOwnEvent()
        {
            var adapter = new MouseRecorder();
            var handler = new WindowsMouseEventHandler(adapter);
            var display = new Rectangle(1920, 0, 1280, 1024);

            handler.ButtonChanged(MouseAdapter.MouseButtonChanged.Left, true, 1, 2, display);
            handler.ButtonChanged(MouseAdapter.MouseButtonChanged.Right, true, 1, 2, display);
            handler.WheelMoved(-120, 1, 2, display);
            handler.ButtonChanged(MouseAdapter.MouseButtonChanged.Left, false, 3, 4, display);
            handler.MouseMoved(5, 6, display);

            // Each event carries the buttons held after the change: releasing Left leaves R, a
            // move reports NoChange, and only the wheel event has a delta. Coordinates pass
            // through unchanged.
            Assert.Equal(new[] { "1,2 L Left 0", "1,2 LR Right 0", "1,2 LR Wheel -120", "3,4 R Left 0", "5,6 R NoChange 0" }, adapter.Events);
        }

        /// <summary>
        /// Stub adapter that checks the display arrives intact and records each event as one
        /// string.
        /// </summary>
        private class MouseRecorder : IMouseEventProtocolAdapter
        {
            public List<string> Events { get; } = new List<string>();

            public void SendMouseEvent(int x, int y, Rectangle display, MouseAdapter.MouseButtonPressedState state, MouseAdapter.MouseButtonChanged changed)
            {
                Assert.Equal(1920, display.X);
                var buttons = (state.LeftPressed ? "L" : "") + (state.MiddlePressed ? "M" : "") + (state.RightPressed ? "R" : "");
                Events.Add($"{x},{y} {buttons} {changed} {state.MouseWheelChangedY}");
            }

            public void SendMouseMoveEvent(int x, int y, Rectangle display, MouseAdapter.MouseButtonPressedState state) =>
                SendMouseEvent(x, y, display, state, MouseAdapter.MouseButtonChanged.NoChange);
        }
    }
}
