// Stand-in for the PCoIP client SDK binding's PCoIPClientDesktopMode: how a display layout is requested.
namespace WorkSpacesClient.Binding.Windows.PCoIP
{
    public enum PCoIPClientDesktopMode
    {
        PCOIP_DESKTOP,
        PCOIP_TOPOLOGY
    }
}
