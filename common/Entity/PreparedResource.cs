namespace WorkSpacesClient.Common.Entity
{
    /// <summary>
    /// A PCoIP session ready to connect: the host's address and port, the name it answers to,
    /// and the tag that admits this client.
    /// </summary>
    public class PreparedResource
    {
        public string Ip { get; set; }

        public int Port { get; set; }

        /// <summary>
        /// The host name the connection asks for (server name indication).
        /// </summary>
        public string Sni { get; set; }

        public string SessionId { get; set; }

        public string ConnectionTag { get; set; }
    }
}
