using WorkSpacesClient.Common.Entity;

namespace WorkSpacesClient.Common.Infrastructure
{
    /// <summary>
    /// Holds the current session: set when a registration is chosen, filled in by the sign-in.
    /// </summary>
    public interface ISessionManager
    {
        Session CurrentSession { get; set; }
    }
}
