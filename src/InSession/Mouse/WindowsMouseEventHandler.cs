using System.Drawing;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;

namespace WorkSpacesClient.Windows.InSession.Mouse
{
    /// <summary>
    /// Sends a session window's pointer input to the desktop, with the buttons held so far.
    /// Positions are pixels of the window's display; agentPerceivedRect is that display's area
    /// on the desktop. Wheel deltas are in wheel units (120 a notch), positive away from the user.
    /// </summary>
    public class WindowsMouseEventHandler
    {
        private readonly IMouseEventProtocolAdapter _protocolAdapter;
        private bool _leftPressed, _middlePressed, _rightPressed;

        public WindowsMouseEventHandler(IMouseEventProtocolAdapter protocolAdapter)
        {
            _protocolAdapter = protocolAdapter;
        }

        public void MouseMoved(int x, int y, Rectangle agentPerceivedRect) =>
            _protocolAdapter.SendMouseMoveEvent(x, y, agentPerceivedRect, State(0));

        public void ButtonChanged(MouseAdapter.MouseButtonChanged button, bool isPressed, int x, int y, Rectangle agentPerceivedRect)
        {
            switch (button)
            {
                case MouseAdapter.MouseButtonChanged.Left:
                    _leftPressed = isPressed;
                    break;
                case MouseAdapter.MouseButtonChanged.Middle:
                    _middlePressed = isPressed;
                    break;
                case MouseAdapter.MouseButtonChanged.Right:
                    _rightPressed = isPressed;
                    break;
                default:
                    return;
            }

            _protocolAdapter.SendMouseEvent(x, y, agentPerceivedRect, State(0), button);
        }

        public void WheelMoved(int delta, int x, int y, Rectangle agentPerceivedRect) =>
            _protocolAdapter.SendMouseEvent(x, y, agentPerceivedRect, State(delta), MouseAdapter.MouseButtonChanged.Wheel);

        private MouseAdapter.MouseButtonPressedState State(int wheelDelta) => new MouseAdapter.MouseButtonPressedState
        {
            LeftPressed = _leftPressed, MiddlePressed = _middlePressed, RightPressed = _rightPressed, MouseWheelChangedY = wheelDelta
        };
    }
}
