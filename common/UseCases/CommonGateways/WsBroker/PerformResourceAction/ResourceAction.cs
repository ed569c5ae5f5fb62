/*
 * The kinds of desktop change a ResourceActionRequest asks the broker for, each with its value.
 */
namespace WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction
{
    public enum ResourceAction
    {
        Reboot,
        Rebuild,
        ModifyComputeType,
        IncreaseRootVolume,
        IncreaseUserVolume,
        ModifyRunningMode
    }
}
