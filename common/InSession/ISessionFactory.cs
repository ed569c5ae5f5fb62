using WorkSpacesClient.Common.Entity;

namespace WorkSpacesClient.Common.InSession
{
    /// <summary>
    /// Builds a session's adapter and handlers and hands them to the window manager.
    /// </summary>
    public interface ISessionFactory
    {
        /// <summary>
        /// Connects again to a dropped session, reusing the open session windows.
        /// </summary>
        void ConstructHighlanderSessionForAutoReconnect(PreparedHighlanderResource resource);
    }
}
