using WorkSpacesClient.Windows.ipc.model;

namespace WorkSpacesClient.Windows.ipc
{
    /// <summary>
    /// The main process's end of the hand-off with the sign-in helper process.
    /// </summary>
    public class AuthDelegatorServer : NamedPipeThriftServer
    {
        public AuthDelegatorServer(string pipeName, AuthDelegator.IAsync handler)
            : base(pipeName, new AuthDelegator.AsyncProcessor(handler))
        {
        }
    }
}
