using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.InSession.Plugins;

namespace WorkSpacesClient.Common.Protocol.ProtocolAdapter
{
    /// <summary>
    /// The session-level side of a streaming protocol adapter.
    /// </summary>
    public interface IProtocolAdapter
    {
        string Name { get; }

        /// <summary>
        /// The protocol's audio/video input channel, or null when the protocol has none.
        /// </summary>
        IAVPlugin AVPlugin { get; }

        /// <summary>
        /// Set before a teardown: connection reports arriving afterwards are ignored.
        /// </summary>
        bool ShuttingDown { set; }

        /// <summary>
        /// Whether the process may end as soon as ShutDown has returned; otherwise the adapter
        /// reports StreamingStopped when it has finished.
        /// </summary>
        bool SafeTerminateAfterExit { get; }

        void DisconnectSession();

        void ShutDown();

        /// <summary>
        /// How a dropped session may be resumed, or null when it cannot be.
        /// </summary>
        AutoReconnectState GetAutoReconnectState();
    }
}
