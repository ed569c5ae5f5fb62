using System.Drawing;
using WorkSpacesClient.Common.InSession;

namespace WorkSpacesClient.Common.Protocol.ProtocolAdapter
{
    public interface IMouseEventProtocolAdapter
    {
        /// <summary>
        /// x and y are relative to the window whose remote area is agentPerceivedRect.
        /// </summary>
        void SendMouseEvent(int x, int y, Rectangle agentPerceivedRect, MouseAdapter.MouseButtonPressedState mouseButtonPressedState, MouseAdapter.MouseButtonChanged buttonChanged);

        void SendMouseMoveEvent(int x, int y, Rectangle agentPerceivedRect, MouseAdapter.MouseButtonPressedState mouseButtonPressedState);
    }
}
