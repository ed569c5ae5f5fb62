// Stand-in for the PCoIP client SDK binding's display rotation.
namespace WorkSpacesClient.Binding.Windows.PCoIP
{
    public enum NativeRotation
    {
        PCOIP_ROTATION_LANDSCAPE = 0,
        PCOIP_ROTATION_PORTRAIT = 1
    }
}
