// IWpfWindowManager.cs imports this namespace without naming a type of it; a namespace exists
// only while it holds a type.
namespace WorkSpacesClient.Windows.UI.VMView
{
    internal static class NamespaceAnchor
    {
    }
}
