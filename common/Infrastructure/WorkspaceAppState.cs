namespace WorkSpacesClient.Common.Infrastructure
{
    /// <summary>
    /// The flags that make up the application's state; each is either set or not.
    /// </summary>
    public enum WorkspaceAppState
    {
        Registered,
        Authenticated,
        InSession,
        StreamingStopped,
        Closing
    }
}
