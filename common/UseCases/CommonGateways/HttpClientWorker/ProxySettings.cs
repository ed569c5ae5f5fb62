namespace WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker
{
    /// <summary>
    /// The user's proxy choice; address and port are used only for a custom proxy.
    /// </summary>
    public class ProxySettings
    {
        public ProxyType ProxyType { get; set; }

        public string ProxyAddress { get; set; }

        public string ProxyPort { get; set; }
    }
}
