/*
 * Names the two registry roots: current user and local machine.
 */
namespace WorkSpacesClient.Windows.Infrastructure
{
    internal enum RegistryRealm
    {
        HKCU,
        HKLM
    }
}
