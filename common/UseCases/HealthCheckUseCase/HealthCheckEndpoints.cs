namespace WorkSpacesClient.Common.UseCases.HealthCheckUseCase
{
    /// <summary>
    /// Where the health checks connect to. A check whose host is not set is reported as not
    /// checked.
    /// </summary>
    public class HealthCheckEndpoints
    {
        public string InternetHost { get; set; }

        public int InternetPort { get; set; } = 443;

        /// <summary>
        /// The service's endpoint in the registration's region.
        /// </summary>
        public string ServiceHost { get; set; }

        public int ServicePort { get; set; } = 443;

        /// <summary>
        /// The streaming gateway: TCP and UDP on the streaming port, TCP on the other protocol's port.
        /// </summary>
        public string GatewayHost { get; set; }

        public int StreamingPort { get; set; } = 4172;

        public int WspPort { get; set; } = 4195;
    }
}
