/*
 * Holds the current session in a plain settable property, without locking or change notification.
 */
using WorkSpacesClient.Common.Entity;

namespace WorkSpacesClient.Common.Infrastructure
{
    public class SessionManager : ISessionManager
    {
        public Session CurrentSession { get; set; }
    }
}
