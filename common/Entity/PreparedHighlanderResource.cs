using System.Security;

namespace WorkSpacesClient.Common.Entity
{
    /// <summary>
    /// A WSP session the broker has prepared: where to stream from and the token that admits
    /// this client.
    /// </summary>
    public class PreparedHighlanderResource
    {
        public string Host { get; set; }

        public int Port { get; set; }

        public string SessionId { get; set; }

        public string AuthToken { get; set; }

        /// <summary>
        /// The smart-card PIN the user entered, for a desktop that signs in with a smart card.
        /// </summary>
        public SecureString SmartCardPin { get; set; }
    }
}
