using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;

namespace WorkSpacesClient.Common.UseCases.Authenticate.Reconnect
{
    /// <summary>
    /// Prepares the workspace again with the credentials the session holds, or starts the sign-in
    /// over when it holds none. Some routers open it without Initialise; it needs nothing from it.
    /// </summary>
    public class ReconnectPresenter : PresenterBase<IReconnectPresenterOutput>, IReconnectPresenterInput
    {
        private readonly IAuthenticateRouter _router;
        private readonly ISessionManager _sessionManager;

        public ReconnectPresenter(IAuthenticateRouter router, ISessionManager sessionManager)
        {
            _router = router;
            _sessionManager = sessionManager;
        }

        public void Initialise(ReconnectAuthenticationMethod method)
        {
            // The method carries nothing this page needs; the session holds the registration.
        }

        public override Task BeginUseCase()
        {
            Output.SetTitle(LocalizedStrings.SIGN_IN_RECONNECTING);
            if (_sessionManager.CurrentSession?.HasCredentials == true)
            {
                _router.NavigateToAuthenticationCompleteUseCase();
            }
            else
            {
                _router.NavigateToBeginPreSessionUseCase(null);
            }

            return Task.CompletedTask;
        }
    }
}
