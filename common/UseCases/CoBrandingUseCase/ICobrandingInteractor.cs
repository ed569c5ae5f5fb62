namespace WorkSpacesClient.Common.UseCases.CoBrandingUseCase
{
    /// <summary>
    /// The branding of the current registration, kept once the registration service gave it.
    /// </summary>
    public interface ICobrandingInteractor
    {
        /// <summary>
        /// The kept branding, or null when there is none.
        /// </summary>
        PlatformWsAssetsDto GetCachedAssets();

        void CacheAssets(PlatformWsAssetsDto assets);
    }
}
