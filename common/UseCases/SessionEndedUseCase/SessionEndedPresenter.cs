/*
 * Shows the session-ended page. BeginUseCase sends any cached branding, then one SessionEndedDto
 * built from the disconnect reason and the current session. The navigation methods pass the user's
 * choice to the router. SetDisconnectReason has to be called before BeginUseCase for the page to
 * name the real cause. The DTO is built only once, so a later call changes nothing already shown.
 */
using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;

namespace WorkSpacesClient.Common.UseCases.SessionEndedUseCase
{
    /// <summary>
    /// Says why the session ended and offers to reconnect (unless reconnecting cannot help), to
    /// sign in again or to change the registration.
    /// </summary>
    public class SessionEndedPresenter : PresenterBase<ISessionEndedPresenterOutput>, ISessionEndedPresenterInput
    {
        private readonly ISessionManager _sessionManager;
        private readonly ICobrandingInteractor _cobrandingInteractor;
        private readonly ISessionEndedRouter _router;
        /// <summary>
        /// Stays ConnectionClosed when SetDisconnectReason is never called, so the page then shows
        /// the connection-closed message.
        /// </summary>
        private DisconnectReason _reason = DisconnectReason.ConnectionClosed;

        public SessionEndedPresenter(ISessionManager sessionManager, ICobrandingInteractor cobrandingInteractor, ISessionEndedRouter router)
        {
            _sessionManager = sessionManager;
            _cobrandingInteractor = cobrandingInteractor;
            _router = router;
        }

        /// <summary>
        /// Only stores the reason; it takes effect at the next BeginUseCase.
        /// </summary>
        public void SetDisconnectReason(DisconnectReason reason)
        {
            _reason = reason;
        }

        public override Task BeginUseCase()
        {
            // Branding is sent only when cached assets exist; with none, SetWsAssets is not called
            // and the view keeps whatever it had.
            var assets = _cobrandingInteractor.GetCachedAssets();
            if (assets != null)
            {
                Output.SetWsAssets(assets);
            }

            // With no current session, the null-conditional reads leave UserName and
            // CustomDescription null; ShouldShowSpinner is left false.
            var session = _sessionManager.CurrentSession;
            Output.SetData(new SessionEndedDto
            {
                Title = LocalizedStrings.SESSION_ENDED_TITLE,
                LocalizedMessage = MessageFor(_reason),
                UserName = session?.CachedUsername,
                CustomDescription = session?.RegistrationCode?.Code,
                ShouldShowLinks = true,
                // Another try meets the same version mismatch.
                ShouldHideReconnectButton = _reason == DisconnectReason.DCPCoIPProtocolMismatch
            });
            return Task.CompletedTask;
        }

        /// <summary>
        /// Maps each reason to a localized message, and several reasons share one:
        /// DCNetworkConnectionTimeout and DCNetworkError both give SESSION_ENDED_NETWORK.
        /// </summary>
        private static string MessageFor(DisconnectReason reason)
        {
            switch (reason)
            {
                case DisconnectReason.ConnectionClosed:
                    return LocalizedStrings.SESSION_ENDED_CONNECTION_CLOSED;
                case DisconnectReason.DCUserLoggedOff:
                case DisconnectReason.DCUserLogoff:
                    return LocalizedStrings.SESSION_ENDED_LOGGED_OFF;
                case DisconnectReason.DCUserLoggedOn:
                    return LocalizedStrings.SESSION_ENDED_LOGGED_ON_ELSEWHERE;
                case DisconnectReason.DCHostClosed:
                    return LocalizedStrings.SESSION_ENDED_HOST_CLOSED;
                case DisconnectReason.DCHostRestart:
                    return LocalizedStrings.SESSION_ENDED_HOST_RESTART;
                case DisconnectReason.DCPCoIPProtocolMismatch:
                    return LocalizedStrings.SESSION_ENDED_PROTOCOL_MISMATCH;
                case DisconnectReason.DCNetworkConnectionRefused:
                case DisconnectReason.DCNetworkConnectionTimeout:
                case DisconnectReason.DCNetworkError:
                case DisconnectReason.DCNetworkConnectionLost:
                case DisconnectReason.DCNetworkHostAddressNotFound:
                case DisconnectReason.DCNetworkMACAddressTranslationFail:
                case DisconnectReason.DCNetworkUDPLinkLinkFailure:
                    return LocalizedStrings.SESSION_ENDED_NETWORK;
                // Every reason not listed above falls to the generic error message.
                default:
                    return LocalizedStrings.SESSION_ENDED_ERROR;
            }
        }

        /// <summary>
        /// The view offers reconnecting unless ShouldHideReconnectButton is set; this call itself
        /// does not check the reason.
        /// </summary>
        public void NavigateToReconnectUseCase() => _router.NavigateToReconnect();

        /// <summary>
        /// Both signing in again and, below, the PIN page lead to the router's login page.
        /// </summary>
        public void NavigateToBeginPreSessionUseCase() => _router.NavigateToLogin();

        /// <summary>
        /// The PIN is asked for as part of signing in again.
        /// </summary>
        public void NavigateToPinPage() => _router.NavigateToLogin();

        public void NavigateToRegistrationUseCase() => _router.NavigateToRegistration();
    }
}
