using WorkSpacesClient.Windows.ipc.model;

namespace WorkSpacesClient.Windows.ipc
{
    /// <summary>
    /// Receives the single sign-on result from the browser's callback, on the pipe named after the
    /// sign-in's state value.
    /// </summary>
    public class SSOAuthenticationServer : NamedPipeThriftServer
    {
        public SSOAuthenticationServer(string pipeName, SSOAuthenticationService.IAsync handler)
            : base(pipeName, new SSOAuthenticationService.AsyncProcessor(handler))
        {
        }
    }
}
