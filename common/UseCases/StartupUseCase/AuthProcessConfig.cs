namespace WorkSpacesClient.Common.UseCases.StartupUseCase
{
    /// <summary>
    /// The start configuration of the sign-in helper process.
    /// </summary>
    public class AuthProcessConfig : StartUpConfigDto
    {
    }
}
