namespace WorkSpacesClient.Common.UseCases.CommonInteractors
{
    /// <summary>
    /// Whether the client runs on a thin-client device.
    /// </summary>
    public interface IThinClient
    {
        bool IsThinClient();
    }
}
