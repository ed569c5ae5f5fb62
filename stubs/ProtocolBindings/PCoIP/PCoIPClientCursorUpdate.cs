// Stand-in for the PCoIP client SDK binding's PCoIPClientCursorUpdate: what a cursor report carries.
namespace WorkSpacesClient.Binding.Windows.PCoIP
{
    public enum PCoIPClientCursorUpdate
    {
        PCOIP_CURSOR_UPDATE_SHAPE,
        PCOIP_CURSOR_UPDATE_VISIBILITY,
        PCOIP_CURSOR_UPDATE_LOCATION
    }
}
