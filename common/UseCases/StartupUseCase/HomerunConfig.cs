namespace WorkSpacesClient.Common.UseCases.StartupUseCase
{
    /// <summary>
    /// The connection-test form: where to connect and as whom.
    /// </summary>
    public class HomerunConfig
    {
        public string CsbUrl { get; set; }

        public string CsbUsername { get; set; }

        public string CsbPassword { get; set; }

        public string HostIP { get; set; }

        public string Hostname { get; set; }

        public string HostPort { get; set; }

        public string ClientVersion { get; set; }
    }
}
