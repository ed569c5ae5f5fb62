using System.Drawing;

namespace WorkSpacesClient.Common.WindowManager
{
    /// <summary>
    /// Where a session window goes: covering its screen in full screen, or (an empty Position)
    /// a normal window placed by the system.
    /// </summary>
    public class WindowPosition
    {
        public WindowPosition(LocalScreen screen, bool isFullScreen)
        {
            Screen = screen;
            IsFullScreen = isFullScreen;
        }

        public LocalScreen Screen { get; }

        public bool IsFullScreen { get; }

        public Rectangle Position => IsFullScreen ? Screen.Bounds : Rectangle.Empty;
    }
}
