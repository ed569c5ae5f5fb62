namespace WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods
{
    /// <summary>
    /// Sign-in with the device's enrolment ("DeviceAuth" in the registration data).
    /// </summary>
    public class DeviceAuthenticationMethod : BaseAuthenticationMethod
    {
    }
}
