namespace WorkSpacesClient.Common.UseCases.CommonGateways
{
    public class BrokerAllocateResourceResponseDto { }
}
