/*
 * Reports that this Windows client is not a thin client; IsThinClient always returns false.
 */
namespace WorkSpacesClient.Windows.UseCases.CommonInteractors
{
  public class WindowsThinClient : WorkSpacesClient.Common.UseCases.CommonInteractors.IThinClient
  {
    public bool IsThinClient()
    {
      return false;
    }
  }
}
