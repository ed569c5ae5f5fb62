/*
 * Runs the smart-card PIN step. SetAllocatedResource stores the broker's allocation, BeginUseCase
 * shows branding, and EnteredPin forwards the PIN with that allocation to the router's streaming
 * route. Calls that arrive too early, empty or repeated are logged and dropped, leaving the page
 * as it is.
 */
using System.Security;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Common.UseCases.CommonGateways;

namespace WorkSpacesClient.Common.UseCases.SmartCardPinUseCase
{
    /// <summary>
    /// The smart-card PIN page before connecting to an allocated workspace. An empty PIN is not
    /// taken; the first PIN given connects, once.
    /// </summary>
    public class SmartCardPinPresenter : PresenterBase<ISmartCardPinPresenterOutput>, ISmartCardPinPresenterInput
    {
        private readonly ISmartCardPinRouter _router;
        private readonly ICobrandingInteractor _cobranding;
        private readonly ISessionManager _sessionManager;
        private BrokerAllocateResourceResponseDto _allocatedResource;
        /// <summary>
        /// Set just before navigating and never cleared here, so this instance navigates at most
        /// once.
        /// </summary>
        private bool _submitted;

        public SmartCardPinPresenter(ISmartCardPinRouter router, ICobrandingInteractor cobranding, ISessionManager sessionManager)
        {
            _router = router;
            _cobranding = cobranding;
            _sessionManager = sessionManager;
        }

        /// <summary>
        /// Must come before EnteredPin; without it, every PIN is refused.
        /// </summary>
        public void SetAllocatedResource(BrokerAllocateResourceResponseDto allocatedResource)
        {
            _allocatedResource = allocatedResource;
        }

        public override Task BeginUseCase()
        {
            // Falls back from cached branding to the current registration's assets and then to an
            // empty set, so the view never gets null.
            var assets = _cobranding.GetCachedAssets() ?? _sessionManager.CurrentSession?.RegistrationCode?.Assets ?? new PlatformWsAssetsDto();
            Output.SetCobrandingAssets(assets, null);
            return Task.CompletedTask;
        }

        public void EnteredPin(SecureString pin)
        {
            if (pin == null || pin.Length == 0)
            {
                Log.Info("No smart-card PIN was entered");
                return;
            }

            if (_allocatedResource == null || _submitted)
            {
                Log.Warning("The smart-card PIN came without a workspace to connect to, or twice");
                return;
            }

            // Marked before the router call, so a second PIN arriving during navigation is
            // refused.
            _submitted = true;
            _router.NavigateToStreamingUseCase(_allocatedResource, pin);
        }

        public void NavigateToRegisterUseCase()
        {
            _router.NavigateToRegisterUsecase();
        }
    }
}
