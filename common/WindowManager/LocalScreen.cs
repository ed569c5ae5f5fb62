using System.Drawing;
using WorkSpacesClient.Common.Protocol;

namespace WorkSpacesClient.Common.WindowManager
{
    /// <summary>
    /// A screen of this computer, in desktop pixels.
    /// </summary>
    public class LocalScreen
    {
        public LocalScreen(Rectangle bounds, int index, bool primary, ScreenRotation rotation)
        {
            Bounds = bounds;
            Index = index;
            IsPrimary = primary;
            Rotation = rotation;
        }

        public Rectangle Bounds { get; }

        /// <summary>
        /// The screen's position in the system's screen list.
        /// </summary>
        public int Index { get; }

        public bool IsPrimary { get; }

        public ScreenRotation Rotation { get; }
    }
}
