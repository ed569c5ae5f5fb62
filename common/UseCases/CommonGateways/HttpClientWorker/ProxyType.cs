namespace WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker
{
    /// <summary>
    /// The proxy choice. Several names stand for each of the three values.
    /// </summary>
    public enum ProxyType
    {
        NoProxy = 0,
        SystemProxy = 1,
        CustomProxy = 2,
        NONE = NoProxy,
        Disabled = NoProxy,
        SYSTEM = SystemProxy,
        System = SystemProxy,
        Custom = CustomProxy
    }
}
