namespace WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker
{
    /// <summary>
    /// The state a desktop is in; while it is rebooting, rebuilding or changing, the broker
    /// refuses other actions.
    /// </summary>
    public enum WorkspaceState
    {
        AVAILABLE,
        REBOOTING,
        REBUILDING,
        MODIFYING,
        UNHEALTHY
    }
}
