using System.Collections.Generic;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.Authenticate
{
    /// <summary>
    /// Chooses how to sign in and opens the page for it.
    /// </summary>
    public interface IAuthenticateManager
    {
        /// <summary>
        /// The sign-in methods for the session, in order of preference: reconnecting when it already
        /// holds credentials, else the methods its registration offers that this client knows.
        /// </summary>
        IList<BaseAuthenticationMethod> GetAuthenticationMethods(Session session);

        /// <summary>
        /// Opens the page of the first method, or the error page when there is none.
        /// </summary>
        void ProceedTo(IEnumerable<BaseAuthenticationMethod> methods, StartUpConfigDto startUpConfigDto);

        void BeginReauthenticate();
    }
}
