using System.Security;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Metrics;

namespace WorkSpacesClient.Common.UseCases.Authenticate
{
    /// <summary>
    /// The end of every sign-in: the session keeps the credentials, the application is marked
    /// signed in, and the workspace is prepared next.
    /// </summary>
    internal static class SignInCompletion
    {
        public static void Complete(ISessionManager sessionManager, IStateManager stateManager, IAuthenticateRouter router,
            string userName, SecureString password, string authCode)
        {
            Log.Info($"Signed in as {userName}");
            Metric.Emit(Operation.Login, MetricResult.Success);
            sessionManager.CurrentSession.CacheCredentials(userName, password, authCode);
            stateManager.UpdateState(WorkspaceAppState.Authenticated, true);
            router.NavigateToAuthenticationCompleteUseCase();
        }
    }
}
