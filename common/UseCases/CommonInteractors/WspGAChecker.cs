using WorkSpacesClient.Common.Entity;

namespace WorkSpacesClient.Common.UseCases.CommonInteractors
{
    /// <summary>
    /// WSP is offered everywhere except in the air-gapped regions.
    /// </summary>
    public class WspGAChecker : IWspGAChecker
    {
        public bool IsWspAvailable(Region region)
        {
            return !Region.IsAirGapped(region?.Name);
        }
    }
}
