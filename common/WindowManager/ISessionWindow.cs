using System;
using System.Drawing;

namespace WorkSpacesClient.Common.WindowManager
{
    /// <summary>
    /// A window showing one display of the desktop. The protocol draws into its image buffer;
    /// RefreshScreen may come from a protocol thread.
    /// </summary>
    public interface ISessionWindow
    {
        void UpdateWindowViewSize(Rectangle screenArea);

        /// <summary>
        /// The window's area on the desktop, which its mouse events are relative to.
        /// </summary>
        void SetAgentPerceivedWindowDimension(Rectangle screenArea);

        /// <summary>
        /// Replaces the image with a new one of the current view size.
        /// </summary>
        void ResetImageSource();

        IntPtr GetImageBuffer();

        void RefreshScreen(Rectangle dirtyRectangle);

        void ShowReconnecting(bool isReconnecting);

        void Close();
    }
}
