// Stand-in for the PCoIP client SDK binding's sPCOIP_CLIENT_ALT_TARGETS: the other hosts a connection may go to.
namespace WorkSpacesClient.Binding.Windows.PCoIP
{
    public class sPCOIP_CLIENT_ALT_TARGETS
    {
        public uint num_alt_targets { get; set; }

        public int valid { get; set; }
    }
}
