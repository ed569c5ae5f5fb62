using System;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;

namespace WorkSpacesClient.Common.UseCases.Authenticate.Reauthenticate
{
    /// <summary>
    /// After a session ended: signs in again with the user name and password the session kept, for
    /// a new auth code, and hands the result to the pre-session page. Without a kept password, or
    /// when it is refused now, the sign-in starts over.
    /// </summary>
    public class ReauthenticatePresenter : PresenterBase<IReauthenticatePresenterOutput>, IReauthenticatePresenterInput
    {
        private readonly IAuthenticateRouter _router;
        private readonly ISessionManager _sessionManager;
        private readonly ISignInGateway _signInGateway;

        public ReauthenticatePresenter(IAuthenticateRouter router, ISessionManager sessionManager, ISignInGateway signInGateway)
        {
            _router = router;
            _sessionManager = sessionManager;
            _signInGateway = signInGateway;
        }

        public void Initialise(ReauthenticateAuthenticationMethod method)
        {
            // The method carries nothing this page needs; the session holds the registration.
        }

        public override async Task BeginUseCase()
        {
            Output.SetTitle(LocalizedStrings.SIGN_IN_AGAIN);
            var session = _sessionManager.CurrentSession;
            WarpdriveSuccessAuthCredentials credentials = null;
            if (session?.CachedUsername != null && session.CachedPassword != null)
            {
                try
                {
                    var result = await _signInGateway.SignInAsync(session.RegistrationCode, session.CachedUsername, session.CachedPassword);
                    if (result != null)
                    {
                        credentials = new WarpdriveSuccessAuthCredentials(result.UserName, session.CachedPassword, result.AuthCode);
                    }
                }
                catch (Exception e)
                {
                    Log.Error("Signing in again failed", e);
                }
            }

            _router.NavigateToBeginPreSessionUseCase(credentials);
        }
    }
}
