namespace WorkSpacesClient.Common.UseCases.StartupUseCase
{
    /// <summary>
    /// The start configuration of the sign-in helper process: the two pipes through which it
    /// reaches the main process.
    /// </summary>
    public class AuthProcessConfig : StartUpConfigDto
    {
        /// <summary>The name of the main process's named-pipe server.</summary>
        public string PipeName { get; set; }

        /// <summary>The client handle of the main process's anonymous pipe, as a string.</summary>
        public string PipeHandle { get; set; }
    }
}
