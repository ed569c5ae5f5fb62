namespace WorkSpacesClient.Common.Entity
{
    /// <summary>
    /// A desktop prepared for a streaming connection, as the session preparation hands it on.
    /// Opaque to the in-session code, which only carries it from an adapter's reconnect state
    /// back to the session factory.
    /// </summary>
    public class PreparedHighlanderResource
    {
    }
}
