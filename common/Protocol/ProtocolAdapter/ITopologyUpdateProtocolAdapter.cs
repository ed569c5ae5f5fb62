using System.Collections.Generic;

namespace WorkSpacesClient.Common.Protocol.ProtocolAdapter
{
    public interface ITopologyUpdateProtocolAdapter
    {
        /// <summary>
        /// Sends the window manager's current topologies to the desktop.
        /// </summary>
        void RequestTopology();

        /// <summary>
        /// Moves the local layout into the coordinates the protocol expects.
        /// </summary>
        List<Topology> AdjustScreenLocationsBasedOnProtocol(List<Topology> topologies);

        /// <summary>
        /// Releases what the protocol holds for the window (its display buffer) before it closes.
        /// </summary>
        void CleanupResourcesForWindow(int index);
    }
}
