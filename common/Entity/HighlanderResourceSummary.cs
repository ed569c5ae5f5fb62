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

        public int Port { get; set; }
    }
}
