namespace WorkSpacesClient.Common.UseCases.StartupUseCase
{
    /// <summary>
    /// The connection-test form's start-up value: the broker address given on the command line.
    /// </summary>
    public class HomerunConfig
    {
        public string CsbUrl { get; set; }
    }
}
