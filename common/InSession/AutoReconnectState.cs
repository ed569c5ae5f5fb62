using WorkSpacesClient.Common.Entity;

namespace WorkSpacesClient.Common.InSession
{
    /// <summary>
    /// What an adapter reports when its dropped session may be resumed: the resource to connect
    /// to again and how many attempts the desktop allows.
    /// </summary>
    public class AutoReconnectState
    {
        public AutoReconnectState(PreparedHighlanderResource resource, int maxAttempts)
        {
            Resource = resource;
            MaxAttempts = maxAttempts;
        }

        public PreparedHighlanderResource Resource { get; }

        public int MaxAttempts { get; }
    }
}
