// Stand-in for the PCoIP client SDK binding's sPCOIP_CLIENT_TARGET: the host a connection goes to.
namespace WorkSpacesClient.Binding.Windows.PCoIP
{
    public class sPCOIP_CLIENT_TARGET
    {
        public string connect_tag { get; set; }

        public string hostname { get; set; }

        public string ip_addr { get; set; }

        public string port { get; set; }

        public string session_id { get; set; }

        public string sni { get; set; }
    }
}
