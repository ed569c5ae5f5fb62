// Stand-in for the PCoIP client SDK binding's PCoIPClientConnectState: the state a connection reports.
namespace WorkSpacesClient.Binding.Windows.PCoIP
{
    public enum PCoIPClientConnectState
    {
        PCOIP_CONNECT_STACK_READY,
        PCOIP_CONNECT_WAITING_FOR_IDLE,
        PCOIP_CONNECT_SESSION_INITIALIZING,
        PCOIP_CONNECT_SESSION_STARTING
    }
}
