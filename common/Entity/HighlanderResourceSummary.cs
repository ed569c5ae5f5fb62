namespace WorkSpacesClient.Common.Entity
{
    /// <summary>
    /// A WSP host named directly on the connection-test form, without the broker.
    /// </summary>
    public class HighlanderResourceSummary
    {
        /// <summary>
        /// The address to connect to.
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// The name the host answers to; the address when the form names none.
        /// </summary>
        public string Hostname { get; set; }

        public int Port { get; set; }

        public string BrokerUrl { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string ClientVersion { get; set; }
    }
}
