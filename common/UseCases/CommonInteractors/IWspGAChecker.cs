using WorkSpacesClient.Common.Entity;

namespace WorkSpacesClient.Common.UseCases.CommonInteractors
{
    /// <summary>
    /// Whether the WSP streaming protocol is offered in a region.
    /// </summary>
    public interface IWspGAChecker
    {
        bool IsWspAvailable(Region region);
    }
}
