// Stand-in for the PCoIP client SDK binding's PCoIPAuth: the authentication state a connection reports; no value is read.
namespace WorkSpacesClient.Binding.Windows.PCoIP
{
    public enum PCoIPAuth
    {
    }
}
