/*
 * Asks the protocol adapter for a new topology only when needed. It reads the current topologies
 * from the window manager and returns when there are none, or when an unforced call finds the
 * layout last sent; otherwise it stores the list and calls RequestTopology. That stored list is
 * its only state.
 */
using System.Collections.Generic;
using System.Linq;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;

namespace WorkSpacesClient.Common.InSession
{
    /// <summary>
    /// Sends the session's display layout to the desktop when it changes. A forced call (a host
    /// connected, the windows were rebuilt) sends it even when it looks unchanged.
    /// </summary>
    public class TopologyChangedHandler
    {
        private readonly IWindowManager _windowManager;
        private readonly ITopologyUpdateProtocolAdapter _protocolAdapter;
        private List<Topology> _lastSent;

        public TopologyChangedHandler(IWindowManager windowManager, ITopologyUpdateProtocolAdapter protocolAdapter)
        {
            _windowManager = windowManager;
            _protocolAdapter = protocolAdapter;
        }

        public void TopologyChanged(bool forceUpdate)
        {
            var topologies = _windowManager.GetProtocolTopologies();
            if (topologies.Count == 0)
            {
                Log.Debug("No session window, so no topology to send");
                return;
            }

            // A first call, with nothing stored yet, always sends.
            if (!forceUpdate && _lastSent != null && SameLayout(_lastSent, topologies))
            {
                return;
            }

            _lastSent = topologies;
            Log.Info($"Sending a topology of {topologies.Count} display(s)");
            _protocolAdapter.RequestTopology();
        }

        private static bool SameLayout(List<Topology> first, List<Topology> second)
        {
            // Only screen area and rotation are compared, pairwise by window index; equal counts
            // are checked first because Zip stops at the shorter list.
            return first.Count == second.Count
                && first.Zip(second, (a, b) => a.ScreenArea == b.ScreenArea && a.Rotation == b.Rotation).All(same => same);
        }
    }
}
