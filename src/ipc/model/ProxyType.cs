/*
 * Lists the proxy choices: none, the system proxy, or a custom one.
 */
namespace WorkSpacesClient.Windows.ipc.model
{
    public enum ProxyType
    {
        NoProxy,
        SystemProxy,
        CustomProxy,
    }
}
