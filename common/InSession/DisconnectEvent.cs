using System;
using WorkSpacesClient.Common.Protocol;

namespace WorkSpacesClient.Common.InSession
{
    /// <summary>
    /// Raised by the window manager once a session has been torn down.
    /// </summary>
    public class DisconnectEvent
    {
        public event EventHandler<DisconnectReason> Disconnected;

        public void RaiseDisconnected(DisconnectReason reason)
        {
            Disconnected?.Invoke(this, reason);
        }
    }
}
