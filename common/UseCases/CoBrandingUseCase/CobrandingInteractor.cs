/*
 * Keeps the branding last passed to CacheAssets in memory; GetCachedAssets returns it, or null
 * before any call.
 */
namespace WorkSpacesClient.Common.UseCases.CoBrandingUseCase
{
    public class CobrandingInteractor : ICobrandingInteractor
    {
        private PlatformWsAssetsDto _assets;

        public PlatformWsAssetsDto GetCachedAssets() => _assets;

        public void CacheAssets(PlatformWsAssetsDto assets) => _assets = assets;
    }
}
