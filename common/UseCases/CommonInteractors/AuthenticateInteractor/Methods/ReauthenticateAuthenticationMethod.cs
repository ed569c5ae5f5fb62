namespace WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods
{
    /// <summary>
    /// Signing in again with the session's credentials after a session ended.
    /// </summary>
    public class ReauthenticateAuthenticationMethod : BaseAuthenticationMethod
    {
    }
}
