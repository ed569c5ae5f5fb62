// Stand-in for the broker service: the shape of its data file, Data/desktops.json, and the state
// it keeps for each desktop while the program runs.
using System.Collections.Generic;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace ServiceStandIn
{
    internal class BrokerData
    {
        /// <summary>
        /// The host the desktops stream from; empty for this machine.
        /// </summary>
        public string StreamingHost { get; set; }

        public int StreamingPort { get; set; }

        /// <summary>
        /// How many reads of a desktop a change takes before the desktop is available again.
        /// </summary>
        public int ReadsPerChange { get; set; }

        public List<string> ComputeTypes { get; set; }

        public List<BrokerDesktop> Desktops { get; set; }
    }

    internal class BrokerDesktop
    {
        public string UserName { get; set; }

        public string WorkspaceId { get; set; }

        public string WorkspaceName { get; set; }

        public WorkspaceState State { get; set; }

        public Protocols Protocol { get; set; }

        public string ComputeType { get; set; }

        public int RootVolumeSizeGib { get; set; }

        public int UserVolumeSizeGib { get; set; }

        public RunningMode RunningMode { get; set; }

        public bool SmartCardPinRequired { get; set; }

        /// <summary>
        /// Reads left until the change under way ends.
        /// </summary>
        public int ReadsLeft { get; set; }

        /// <summary>
        /// The running mode the desktop takes when the change under way ends.
        /// </summary>
        public RunningMode? PendingRunningMode { get; set; }
    }
}
