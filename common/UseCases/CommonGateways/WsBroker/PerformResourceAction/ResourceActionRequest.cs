namespace WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction
{
    /// <summary>
    /// One action on one desktop, with the value the action needs (compute type, volume size or
    /// running mode).
    /// </summary>
    public class ResourceActionRequest
    {
        public string WorkspaceId { get; set; }

        public ResourceAction Action { get; set; }

        /// <summary>
        /// The full name of the new compute type.
        /// </summary>
        public string ComputeType { get; set; }

        public int VolumeSizeGib { get; set; }

        public RunningMode RunningMode { get; set; }
    }
}
