namespace WorkSpacesClient.Common.UseCases.StartupUseCase
{
    /// <summary>
    /// How the client was started, read from its command line.
    /// </summary>
    public class StartUpConfigDto
    {
        public bool IsAuthenticatorProcess { get; set; }
    }
}
