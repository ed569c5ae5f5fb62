namespace WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods
{
    /// <summary>
    /// Single sign-on in the system browser ("SSO" in the registration data).
    /// </summary>
    public class SSOAuthenticationMethod : BaseAuthenticationMethod
    {
    }
}
