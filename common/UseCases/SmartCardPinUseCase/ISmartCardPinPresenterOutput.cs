/*
 * The PIN page's view, which receives the branding assets and a legal-text viewer value, possibly
 * null.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;

namespace WorkSpacesClient.Common.UseCases.SmartCardPinUseCase
{
    public interface ISmartCardPinPresenterOutput : IPresenterOutputBase
    {
        void SetCobrandingAssets(PlatformWsAssetsDto platformWsAssets, string legalTextViewer);
    }
}
