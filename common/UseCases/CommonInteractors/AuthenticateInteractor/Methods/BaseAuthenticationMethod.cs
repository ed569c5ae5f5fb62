namespace WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods
{
    /// <summary>
    /// A way of signing in; IAuthenticateManager picks the page for it.
    /// </summary>
    public abstract class BaseAuthenticationMethod
    {
    }
}
