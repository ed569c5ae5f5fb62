namespace WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods
{
    /// <summary>
    /// Going on with the credentials the session already holds.
    /// </summary>
    public class ReconnectAuthenticationMethod : BaseAuthenticationMethod
    {
    }
}
