namespace WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods
{
    /// <summary>
    /// Sign-in on the directory's web page (the registration data names it "WarpDrive").
    /// </summary>
    public class WarpDriveAuthenticationMethod : BaseAuthenticationMethod
    {
    }
}
