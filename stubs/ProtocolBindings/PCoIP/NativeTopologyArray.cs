// Stand-in for the PCoIP client SDK binding's display-layout array, whose name the program never
// writes (it is reached through var). Its members are left to the mapper that fills one.
namespace WorkSpacesClient.Binding.Windows.PCoIP
{
    public class NativeTopologyArray
    {
    }
}
