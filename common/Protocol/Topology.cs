using System.Drawing;

namespace WorkSpacesClient.Common.Protocol
{
    /// <summary>
    /// One display of the session as the remote desktop sees it: its area in the desktop's
    /// coordinates (the primary display at 0,0) and its orientation.
    /// </summary>
    public class Topology
    {
        public Rectangle ScreenArea { get; set; }

        public ScreenRotation Rotation { get; set; }
    }
}
