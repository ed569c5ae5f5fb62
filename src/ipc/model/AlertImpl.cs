/*
 * Defines the states of an SSO authentication server and a window's z-layer position.
 */
namespace WorkSpacesClient.Windows.ipc.model
{
    using WorkSpacesClient.Windows.Ipc.Processing.Model;
    using Ipc = WorkSpacesClient.Common.Ipc;

    public enum SSOAuthenticationServerState
    {
        Pending,
        Started,
        AuthReceived,
        AuthFinished,
        Stopped,
    }

    public enum WindowZLayerState
    {
        Minimized,
        Background,
        Foreground,
    }
}
