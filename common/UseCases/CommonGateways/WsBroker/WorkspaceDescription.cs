using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker
{
    /// <summary>
    /// The broker's answer to "describe": one desktop and its current configuration.
    /// </summary>
    public class WorkspaceDescription
    {
        public string WorkspaceId { get; set; }

        public string WorkspaceName { get; set; }

        public string UserName { get; set; }

        public WorkspaceState State { get; set; }

        /// <summary>
        /// The full name of the compute type, as the broker knows it.
        /// </summary>
        public string ComputeType { get; set; }

        public int RootVolumeSizeGib { get; set; }

        public int UserVolumeSizeGib { get; set; }

        public RunningMode RunningMode { get; set; }

        public string IpAddress { get; set; }

        public Protocols Protocol { get; set; }
    }
}
