namespace WorkSpacesClient.Common.UseCases.SessionProvisionUseCase
{
    /// <summary>
    /// A PCoIP host the broker allocated, before its address is resolved for the connection.
    /// </summary>
    public class PcoipAllocatedResource
    {
        public string Host { get; set; }

        public int Port { get; set; }

        public string SessionId { get; set; }

        public string ConnectionTag { get; set; }
    }
}
