// Stand-in for the PCoIP client SDK binding's sPCOIP_CLIENT_GATEWAY_TICKET: the ticket for a connection through a gateway.
namespace WorkSpacesClient.Binding.Windows.PCoIP
{
    public class sPCOIP_CLIENT_GATEWAY_TICKET
    {
        public int valid { get; set; }

        public string create_time { get; set; }

        public string expiry_time { get; set; }

        public string data { get; set; }
    }
}
