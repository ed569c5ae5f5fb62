/*
 * Holds a cursor bitmap as AND and XOR mask byte arrays plus its pixel width and height.
 * CursorImage adds the icon directory entry and bitmap info header, and takes its masks and size
 * from an existing details object through the base constructor.
 */
using WorkSpacesClient.Common.InSession.Plugins.Clipboard;
using static WorkSpacesClient.Windows.InSession.Mouse.CursorManager;

namespace WorkSpacesClient.Windows.InSession.Mouse
{
    public class CursorImageDetails
    {
        public CursorImageDetails(byte[] andData, byte[] xorData, int width, int height)
        {
            AndData = andData;
            XorData = xorData;
            Width = width;
            Height = height;
        }

        public byte[] AndData { get; set; }
        public byte[] XorData { get; set; }

        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class CursorImage : CursorImageDetails
    {
        public ICONDIRENTRY IconEntry;

        /// <summary>
        /// The details argument must not be null. Its arrays are stored by reference, so later
        /// changes to them show through both objects.
        /// </summary>
        public CursorImage(ICONDIRENTRY iconEntry, BitmapInfoHeader bitmapInfoHeader, CursorImageDetails details) : base(details.AndData, details.XorData, details.Width, details.Height)
        {
            IconEntry = iconEntry;
            BitmapInfoHeader = bitmapInfoHeader;
        }

        public BitmapInfoHeader BitmapInfoHeader { get; set; }
    }
}
