// Stand-in for the PCoIP client SDK binding's display rotation, whose name the program never
// writes (it is reached through var). Its values are left to the mapper that picks one.
namespace WorkSpacesClient.Binding.Windows.PCoIP
{
    public enum NativeRotation
    {
        PCOIP_ROTATION_LANDSCAPE = 0,
        PCOIP_ROTATION_PORTRAIT = 1
    }
}
