using System;

namespace WorkSpacesClient.Common.InSession.Highlander
{
    /// <summary>
    /// Raised by the protocol adapter each time the desktop host (re)connects.
    /// </summary>
    public class HostConnectedEvent
    {
        public event EventHandler HostConnected;

        public void RaiseHostConnected()
        {
            HostConnected?.Invoke(this, EventArgs.Empty);
        }
    }
}
