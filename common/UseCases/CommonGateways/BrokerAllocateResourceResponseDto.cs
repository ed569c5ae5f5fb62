using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.SessionProvisionUseCase;

namespace WorkSpacesClient.Common.UseCases.CommonGateways
{
    /// <summary>
    /// The broker's answer to an allocation: the streaming host of the user's desktop, in the
    /// desktop's protocol, and the session it opened there.
    /// </summary>
    public class BrokerAllocateResourceResponseDto
    {
        public Protocols Protocol { get; set; }

        public string Host { get; set; }

        public int Port { get; set; }

        public string SessionId { get; set; }

        /// <summary>
        /// The token that admits this client to the session.
        /// </summary>
        public string ConnectionToken { get; set; }

        /// <summary>
        /// The desktop signs in with a smart card, so its PIN is asked for before streaming.
        /// </summary>
        public bool IsSmartCardPinRequired { get; set; }

        public PreparedHighlanderResource ToPreparedHighlanderResource()
        {
            return new PreparedHighlanderResource { Host = Host, Port = Port, SessionId = SessionId, AuthToken = ConnectionToken };
        }

        public PcoipAllocatedResource ToPcoipAllocatedResource()
        {
            return new PcoipAllocatedResource { Host = Host, Port = Port, SessionId = SessionId, ConnectionTag = ConnectionToken };
        }
    }
}
