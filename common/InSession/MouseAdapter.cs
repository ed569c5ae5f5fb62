namespace WorkSpacesClient.Common.InSession
{
    /// <summary>
    /// The mouse state a session window hands to the protocol adapter.
    /// </summary>
    public static class MouseAdapter
    {
        public class MouseButtonPressedState
        {
            public bool LeftPressed { get; set; }

            public bool MiddlePressed { get; set; }

            public bool RightPressed { get; set; }

            /// <summary>
            /// Wheel movement since the last event, in wheel units (positive = away from the user).
            /// </summary>
            public int MouseWheelChangedY { get; set; }
        }

        /// <summary>
        /// Which button or wheel the event is about.
        /// </summary>
        public enum MouseButtonChanged
        {
            NoChange,
            Left,
            Middle,
            Right,
            Wheel
        }
    }
}
